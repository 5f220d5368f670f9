/*
 * Holds the signed-in player's view of Facebook data: friends keyed by user id, pending app
 * requests, and for each of four difficulties a table from level number to the scores reached on
 * it. AddScore keeps one entry per user per level and replaces it only with a higher score. When
 * the current user improves, it queues a DELETE of the old score object on the batch executor,
 * runs the scores-updated callback and updates PlayerPreferences. Init must run before any method
 * that resolves a difficulty or queues requests, and the callback must be set before the current
 * user's scores arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.MiniJSON;
using Facebook;
using System.Collections;

public class FacebookGameMetadata : MonoBehaviour
{
    private PlayerPreferences _playerPreferences;
    private DifficultyMapper _difficulty;
    private Action _onCurrentUsersScoresUpdatedCallback;
    private FacebookBatchRequestExecutor _fbBatchExecutor;

    private readonly IDictionary<string, FacebookUser> _facebookFriends = new Dictionary<string, FacebookUser>();

    /// <summary>
    /// Each table maps a level to a SortedList keyed by score, and users with equal scores share
    /// one CompletedLevel.
    /// </summary>
    private readonly IDictionary<int, SortedList<int, CompletedLevel>> _scoresEasy = 
        new Dictionary<int, SortedList<int, CompletedLevel>>();
    private readonly IDictionary<int, SortedList<int, CompletedLevel>> _scoresMedium = 
        new Dictionary<int, SortedList<int, CompletedLevel>>();
    private readonly IDictionary<int, SortedList<int, CompletedLevel>> _scoresHard =
        new Dictionary<int, SortedList<int, CompletedLevel>>();
    private readonly IDictionary<int, SortedList<int, CompletedLevel>> _scoresInsane =
        new Dictionary<int, SortedList<int, CompletedLevel>>();

    private static System.Random _random = new System.Random();

    private readonly List<FacebookRequest> _fbRequests = new List<FacebookRequest>();

    public void Init(PlayerPreferences playerPreferences, DifficultyMapper difficulty, 
        FacebookBatchRequestExecutor batchExecutor)
    {
        _playerPreferences = playerPreferences;
        _difficulty = difficulty;
        _fbBatchExecutor = batchExecutor;
    }

    public void UpdateAppRequests(List<FacebookRequest> fbRequests)
    {
        _fbRequests.Clear();
        _fbRequests.AddRange(fbRequests);
    }

    public void SetOnCurrentUsersScoresUpdatedCallback(Action callback)
    {
        _onCurrentUsersScoresUpdatedCallback = callback;
    }

    public IEnumerable<FacebookUser> GetAllFriends()
    {
        return new List<FacebookUser>(_facebookFriends.Values);
    }

    public IEnumerable<string> GetFriendsWhoPlayClearItFacebookIds()
    {
        // The current user is included once AddCurrentUserToFBIds has run, because that entry is
        // marked as playing.
        return new List<string>(_facebookFriends.Where(x => x.Value.PlaysClearIt).Select(x => x.Key));
    }

    public void SetFriendsThatPlayClearIt(List<FacebookUser> friendsThatPlayClearIt)
    {
        foreach (var friend in friendsThatPlayClearIt)
        {
            // An id already present keeps its existing entry, so a later list cannot replace a
            // friend's name or picture.
            if (!_facebookFriends.ContainsKey(friend.UserId))
            {
                _facebookFriends.Add(friend.UserId, friend);
            }
        }
    }

    public void AddScore(int score, string fbUserId, string difficulty, int level, string scoreFbId)
    {
        var difficultyDictionary = GetDictionaryFromDifficulty(difficulty);

        if (difficultyDictionary.ContainsKey(level))
        {
            var scores = difficultyDictionary[level];
            // SingleOrDefault relies on each user appearing in at most one entry per level, and
            // the removal below keeps that true when a score improves.
            var completedLevel = scores.Where(x => x.Value.FbUserIds.Contains(fbUserId)).Select(x => x.Value).SingleOrDefault();

            if (completedLevel != null)
            {
                // An equal or lower score is ignored. Example: with 120 stored, a new 150 moves
                // the user to a 150 entry, while a new 100 changes nothing.
                if (score > completedLevel.Score)
                {
                    completedLevel.RemoveFbUser(fbUserId);
                    if (completedLevel.FbUserIds.Any())
                    {
                        AddScore(score, fbUserId, level, difficultyDictionary, scores, difficulty, scoreFbId);
                    }
                    else
                    {
                        // Once its last user leaves, the entry is removed by its score key, so no
                        // empty entry remains.
                        scores.Remove(completedLevel.Score);
                        AddScore(score, fbUserId, level, difficultyDictionary, scores, difficulty, scoreFbId);
                    }
                    if (fbUserId == FB.UserId)
                    {
                        // RemoveFbUser only drops the id from the user list and keeps its score-id
                        // mapping, so this lookup still finds the old score id after the removal
                        // above.
                        _fbBatchExecutor.Add(completedLevel.GetScoreFacebookId(fbUserId), HttpMethod.DELETE);
                    }
                }
            }
            else
            {
                AddScore(score, fbUserId, level, difficultyDictionary, scores, difficulty, scoreFbId);
            }
        }
        else
        {
            // The empty list passed below is a different object from the stored one. Being empty,
            // it never contains the score, so the helper writes through
            // difficultyDictionary[level] instead.
            difficultyDictionary.Add(level, new SortedList<int, CompletedLevel>(new ReverseComparer<int>(Comparer<int>.Default)));
            AddScore(score, fbUserId, level, difficultyDictionary, new SortedList<int, CompletedLevel>(), difficulty, scoreFbId);
        }
    }

    void AddScore(int score, string fbUserId, int level, 
        IDictionary<int, SortedList<int, CompletedLevel>> difficultyDictionary, SortedList<int, CompletedLevel> scores, 
        string difficulty, string scoreFbId)
    {
        // scores must be the list stored for this level or an empty one, because new entries
        // always go into difficultyDictionary[level].
        if (scores.ContainsKey(score))
        {
            scores[score].Add(fbUserId, scoreFbId);
        }
        else
        {
            difficultyDictionary[level].Add(score, new CompletedLevel(score, fbUserId, scoreFbId));
        }
        if (fbUserId.Equals(FB.UserId))
        {
            // Invoke throws if no callback was set. The difficulty name is valid here, since
            // GetDictionaryFromDifficulty would already have thrown, so id is 3 to 6.
            _onCurrentUsersScoresUpdatedCallback.Invoke();
            int id = _difficulty.GetDifficultyIdFromName(difficulty);
            _playerPreferences.UpdateLevelProgress(id, level);
            _playerPreferences.UpdateTopScore(score, id, level);
        }
    }

    public SortedList<int, CompletedLevel> GetFriendsWhoHaveCompletedLevel(int level, int difficulty)
    {
        // An id outside 3 to 6 maps to an empty name, which makes GetDictionaryFromDifficulty
        // throw rather than return an empty list.
        var dict = GetDictionaryFromDifficulty(_difficulty.GetDifficultyNameFromId(difficulty));
        if (dict.ContainsKey(level))
        {
            return dict[level];
        }
        return new SortedList<int, CompletedLevel>();
    }

    private IDictionary<int, SortedList<int, CompletedLevel>> GetDictionaryFromDifficulty(string difficulty)
    {
        if (difficulty.Equals(_difficulty.GetDifficultyNameFromId(DifficultyMapper.EASY_DIFFICULTY)))
        {
            return _scoresEasy;
        }
        if (difficulty.Equals(_difficulty.GetDifficultyNameFromId(DifficultyMapper.MEDIUM_DIFFICULTY)))
        {
            return _scoresMedium;
        }
        if (difficulty.Equals(_difficulty.GetDifficultyNameFromId(DifficultyMapper.HARD_DIFFICULTY)))
        {
            return _scoresHard;
        }
        if (difficulty.Equals(_difficulty.GetDifficultyNameFromId(DifficultyMapper.INSANE_DIFFICULTY)))
        {
            return _scoresInsane;
        }
        // An unknown name throws here, and a null name throws NullReferenceException at the first
        // Equals.
        throw new Exception(string.Format("Failed to find dictionary for difficulty: {0}", difficulty));
    }

    public void AddCurrentUserToFBIds()
    {
        if (FB.IsLoggedIn && !_facebookFriends.ContainsKey(FB.UserId))
        {
            // The current user is stored under their own id with the placeholder name "You!" and
            // is marked as playing.
            _facebookFriends.Add(FB.UserId, new FacebookUser("You!", FB.UserId, true));
        }
    }

    public void SetProfilePicture(string fbId, Texture2D texture2D)
    {
        // Unlike GetProfilePictureFromId, this and GetFirstName throw KeyNotFoundException for an
        // id that is not in the friend map.
        _facebookFriends[fbId].SetProfilePicture(texture2D);
    }

    public string GetFirstName(string uid)
    {
        return _facebookFriends[uid].FirstName;
    }

    public Texture2D GetProfilePictureFromId(string fbId)
    {
        if (_facebookFriends.ContainsKey(fbId))
        {
            return _facebookFriends[fbId].ProfilePicture;
        }
        return null;
    }

    public int GetNumberOfRequests()
    {
        return _fbRequests.Count;
    }

    public IEnumerable<FacebookUser> GetFriendsToSendInvitesTo()
    {
        int numToReturn = 8;
        int numWhoPlayClearItAlready = 4;
        var requestFriends = new List<FacebookUser>();
        var facebookFriends = new List<FacebookUser>(_facebookFriends.Where(x => x.Key != FB.UserId).Select(x => x.Value).ToList());

        // The current user is excluded. With fewer than 8 others, all of them are returned and no
        // pictures are requested.
        if (facebookFriends.Count < numToReturn)
        {
            return facebookFriends;
        }

        var friendsWhoPlayClearIt = facebookFriends.Where(x => x.PlaysClearIt).ToList();
        var friendsWhoDontPlayClearIt = facebookFriends.Where(x => !x.PlaysClearIt).ToList();

        // Up to 4 random players are drawn first, then non-players fill up to 8, and each pick is
        // removed so none repeats. Example: 3 players and 10 non-players give 3 plus 5. If both
        // pools run short, the result has fewer than 8.
        while (requestFriends.Count < numWhoPlayClearItAlready && friendsWhoPlayClearIt.Count > 0)
        {
            int index = _random.Next(0, friendsWhoPlayClearIt.Count);
            var elem = friendsWhoPlayClearIt.ElementAt(index);
            requestFriends.Add(elem);
            friendsWhoPlayClearIt.RemoveAt(index);
            RequestProfilePictureIfIsMissing(elem);
        }

        while (requestFriends.Count < numToReturn && friendsWhoDontPlayClearIt.Count > 0)
        {
            int index = _random.Next(0, friendsWhoDontPlayClearIt.Count);
            var elem = friendsWhoDontPlayClearIt.ElementAt(index);
            requestFriends.Add(elem);
            friendsWhoDontPlayClearIt.RemoveAt(index);
            RequestProfilePictureIfIsMissing(elem);
        }

        return requestFriends;
    }

    private void RequestProfilePictureIfIsMissing(FacebookUser f)
    {
        // A missing picture only queues a GET on the batch executor, and nothing here waits for
        // the reply.
        if (_facebookFriends[f.UserId].ProfilePicture == null)
        {
            _fbBatchExecutor.Add(string.Format(FacebookGameMetadataRequester.PROFILE_PICTURE_REQUEST_FORMAT, f.UserId), HttpMethod.GET);
        }
    }

    public IEnumerable<FacebookRequest> GetAppRequests()
    {
        // The live list is returned, so later UpdateAppRequests or RemoveAcceptedRequests calls
        // change what the caller sees.
        return _fbRequests;
    }

    public void RemoveAcceptedRequests()
    {
        _fbRequests.RemoveAll(p => p.IsAccepted);
    }

    public void ClearFacebookFriendsAndScoreData()
    {
        _scoresEasy.Clear();
        _scoresHard.Clear();
        _scoresMedium.Clear();
        _scoresInsane.Clear();
        // Batch requests still in the queue are dropped as well.
        _fbBatchExecutor.ClearRequests();
        _fbRequests.Clear();
        _facebookFriends.Clear();
    }

    internal string GetScores()
    {
        // This counts score entries, not users: users who share a score on a level count once.
        return string.Format("e: {0} m: {1} h: {2} i: {3}", 
            _scoresEasy.SelectMany(x => x.Value).Count(), 
            _scoresMedium.SelectMany(x => x.Value).Count(),
            _scoresHard.SelectMany(x => x.Value).Count(), 
            _scoresInsane.SelectMany(x => x.Value).Count());
    }
}
