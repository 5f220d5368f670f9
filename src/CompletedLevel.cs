using System.Collections.Generic;

/// <summary>
/// Groups every user who reached the same score on one level; the score is the key in the per-level
/// sorted list.
/// </summary>
public class CompletedLevel
{

    public IList<string> _fbUserIds = new List<string>();
    private readonly IDictionary<string, string> _scoreFbIds = new Dictionary<string, string>();

    /// <summary>
    /// ScoreFacebookId is kept from whoever created this entry, even when other users are added
    /// later; each user's own score id is kept by GetScoreFacebookId.
    /// </summary>
    public CompletedLevel(int score, string fbUid, string scoreFbId)
    {
        ScoreFacebookId = scoreFbId;
        Score = score;
        Add(fbUid, scoreFbId);
    }

    public string ScoreFacebookId {
        get;
        private set;
    }
    public int Score {
        get;
        private set;
    }

    public IEnumerable<string> FbUserIds {
        get { return _fbUserIds; }
    }

    public void Add(string fbUserId, string scoreFbId)
    {
        _fbUserIds.Add(fbUserId);
        _scoreFbIds[fbUserId] = scoreFbId;
    }

    public string GetScoreFacebookId(string fbUserId)
    {
        return _scoreFbIds[fbUserId];
    }

    public void RemoveFbUser(string fbUserId)
    {
        // Removes one matching id; the caller drops the entry once no ids remain.
        _fbUserIds.Remove(fbUserId);
    }
}
