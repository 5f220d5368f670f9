/*
 * Drives FacebookGameMetadata and FacebookBatchRequestExecutor on one GameObject while logged in,
 * and checks scores, friends, invites, gifts and batching by their results. The constructor wires
 * the metadata to the executor and counts score-update callbacks in _scoreUpdates. Execute starts
 * the executor's coroutine with Record, which stores the element count of each JSON array it is
 * handed, so _batches lists batch sizes in arrival order. Time passes only through Frames, so each
 * batch assertion depends on how many seconds have been run. The second class instead starts the
 * whole game logged in and reads the sample Graph data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;
using Xunit;

/// <summary>Scores, friends, gifts and batches, joined as the GameController joins them.</summary>
public class FacebookTests : GameTest
{
	/// <summary>
	/// Key into GraphServer.Entries; tests set, empty or remove it to choose what the friends
	/// request gets back.
	/// </summary>
	private const string Friends = "me/friends?fields=installed,first_name&limit=5000";
	private readonly FacebookBatchRequestExecutor _executor;
	private readonly FacebookGameMetadata _metadata;
	private readonly List<int> _batches = new List<int>();
	private int _scoreUpdates;

	public FacebookTests()
	{
		// Runs after GameTest's constructor, which logs out, so every test here starts logged in.
		FB.Login("public_profile", result => { });
		GameObject game = new GameObject("Game");
		_executor = game.AddComponent<FacebookBatchRequestExecutor>();
		_metadata = game.AddComponent<FacebookGameMetadata>();
		_metadata.Init(new PlayerPreferences(), new DifficultyMapper(), _executor);
		_metadata.SetOnCurrentUsersScoresUpdatedCallback(() => _scoreUpdates++);
	}

	private IEnumerator Record(string json)
	{
		// Treats the response as a JSON array and records its element count as one batch size;
		// yield break ends the coroutine at once.
		_batches.Add(((List<object>)Json.Deserialize(json)).Count);
		yield break;
	}

	private void Execute()
	{
		// Only starts the coroutine; nothing is sent until the test runs Frames.
		_executor.StartCoroutine(_executor.Execute(Record));
	}

	[Fact]
	public void AddScoreKeepsEachUsersBestInSharedEntriesHighestFirst()
	{
		// Arguments are score, user id, difficulty name, level and score object id, as the asserts
		// read them back.
		_metadata.AddScore(100, "101", "Easy", 1, "a");
		_metadata.AddScore(50, "101", "Easy", 1, "b");
		_metadata.AddScore(100, "102", "Easy", 1, "c");
		SortedList<int, CompletedLevel> scores = _metadata.GetFriendsWhoHaveCompletedLevel(1, DifficultyMapper.EASY_DIFFICULTY);
		// Equal scores from different users share one entry keyed by score, and 101's later 50
		// leaves its 100 in place.
		Assert.Equal(new[] { "101", "102" }, scores[100].FbUserIds);

		_metadata.AddScore(300, "103", "Easy", 1, "d");
		_metadata.AddScore(200, "102", "Easy", 1, "e");
		_metadata.AddScore(400, "103", "Easy", 1, "f");
		// 103 moves from 300 to 400 and 102 from 100 to 200, so each user keeps one entry, the 300
		// key is gone, and the keys come highest first.
		Assert.Equal(new[] { 400, 200, 100 }, scores.Keys);
		Assert.Equal(new[] { "101" }, scores[100].FbUserIds);
		Assert.Equal("a", scores[100].ScoreFacebookId);
		Assert.Equal(0, _scoreUpdates);
		// Assert.Throws passes only for exactly System.Exception, not a subclass, here thrown for
		// an unknown difficulty name.
		Assert.Throws<Exception>(() => _metadata.AddScore(1, "101", "Nightmare", 1, "g"));
	}

	[Fact]
	public void CurrentUsersBetterScoreDeletesTheOldOneAndUpdatesProgressAndTopScore()
	{
		// User 100 behaves as the current user: only its replaced score object "old" is queued for
		// deletion, only its two scores fire the callback, and level 4 unlocks level 5.
		_metadata.AddScore(10, "101", "Hard", 4, "friend");
		_metadata.AddScore(10, "100", "Hard", 4, "old");
		_metadata.AddScore(20, "100", "Hard", 4, "new");
		Execute();
		Frames(1);

		Assert.Contains("Graph batch: DELETE old", Log.ToString());
		Assert.DoesNotContain("DELETE friend", Log.ToString());
		Assert.Equal(2, _scoreUpdates);
		PlayerPreferences preferences = new PlayerPreferences();
		Assert.Equal(20, preferences.GetTopScoreForLevel(DifficultyMapper.HARD_DIFFICULTY, 4));
		Assert.Equal(5, preferences.GetUnlockedLevelNumber(DifficultyMapper.HARD_DIFFICULTY));
	}

	[Fact]
	public void InvitesGoToAllUnderEightElseFourPlayersAndTheRestOthersNeverTheCurrentUser()
	{
		_metadata.AddCurrentUserToFBIds();
		_metadata.SetFriendsThatPlayClearIt(Enumerable.Range(1, 6).Select(i => new FacebookUser("P", "p" + i, true)).ToList());
		// With six other players, all six are invited.
		Assert.Equal(6, _metadata.GetFriendsToSendInvitesTo().Count(f => f.UserId != FB.UserId));

		// The second list holds no players, so the four invited players can only come from the
		// first call's six, which must still be known.
		_metadata.SetFriendsThatPlayClearIt(Enumerable.Range(1, 10).Select(i => new FacebookUser("N", "n" + i, false)).ToList());
		List<FacebookUser> invited = _metadata.GetFriendsToSendInvitesTo().ToList();
		Assert.Equal(8, invited.Count);
		Assert.Equal(4, invited.Count(f => f.PlaysClearIt));
		Assert.DoesNotContain(invited, f => f.UserId == FB.UserId);
	}

	[Fact]
	public void ClearingForgetsFriendsScoresGiftsAndQueuedRequests()
	{
		_metadata.AddCurrentUserToFBIds();
		_metadata.AddScore(10, "101", "Insane", 1, "a");
		_metadata.UpdateAppRequests(new List<FacebookRequest> { new FacebookRequest("Ann", "101", "r", "m", "{}") });
		// This queued request is dropped by the clear, so two seconds of frames pass nothing to
		// Record.
		_executor.Add("101/?fields=picture", HttpMethod.GET);

		_metadata.ClearFacebookFriendsAndScoreData();
		Execute();
		Frames(2);

		Assert.Empty(_metadata.GetAllFriends());
		Assert.Empty(_metadata.GetAppRequests());
		// Per-difficulty score counts, all back to zero.
		Assert.Equal("e: 0 m: 0 h: 0 i: 0", _metadata.GetScores());
		Assert.Empty(_batches);
	}

	[Fact]
	public void OverTwentyQueuedGoInBatchesOfTwenty()
	{
		// 25 queued paths: the first 20 go out within 0.05 s (3 frames), the remaining 5 within
		// the next second.
		_executor.AddAll(Enumerable.Range(0, 25).Select(i => i + "?fields=data").ToList());
		Execute();
		Frames(0.05f);
		Assert.Equal(new[] { 20 }, _batches);

		Frames(1);
		Assert.Equal(new[] { 20, 5 }, _batches);
	}

	[Fact]
	public void PartialBatchWaitsUntilTheQueueStopsGrowing()
	{
		// Three requests are not sent at once; adding a fourth at 0.05 s holds sending, so nothing
		// has gone by 0.55 s and all four leave together by 1.05 s.
		_executor.AddAll(new List<string> { "1", "2", "3" });
		Execute();
		Frames(0.05f);
		_executor.Add("4", HttpMethod.GET);
		Frames(0.5f);
		Assert.Empty(_batches);

		Frames(0.5f);
		Assert.Equal(new[] { 4 }, _batches);
	}

	[Fact]
	public void FailedBatchResponseIsDropped()
	{
		_executor.Add("me", HttpMethod.GET);
		// Logged out when the batch runs, so it fails; twelve more seconds logged in bring no
		// response to Record.
		FB.Logout();
		Execute();
		Frames(2);
		FB.Login("public_profile", result => { });
		Frames(12);

		Assert.Empty(_batches);
	}

	[Fact]
	public void FriendsRequesterIgnoresErrorsAndEmptyListsAndDefaultsInstalledToFalse()
	{
		int callbacks = 0;
		FacebookFriendsWhoPlayClearItRequester requester = new FacebookFriendsWhoPlayClearItRequester(_metadata, () => callbacks++);
		// Three unusable answers in turn: no entry, an empty body, and an empty data list; none
		// calls back or adds a friend.
		GraphServer.Entries.Remove(Friends);
		requester.Request();
		GraphServer.Entries[Friends] = string.Empty;
		requester.Request();
		GraphServer.Entries[Friends] = "{\"data\":[]}";
		requester.Request();
		Assert.Equal(0, callbacks);
		Assert.Empty(_metadata.GetAllFriends());

		// A friend without "installed" counts as not playing.
		GraphServer.Entries[Friends] = "{\"data\":[{\"first_name\":\"Dan\",\"id\":\"104\"}]}";
		requester.Request();
		Assert.Equal(1, callbacks);
		Assert.False(_metadata.GetAllFriends().Single().PlaysClearIt);
	}

	[Fact]
	public void AppRequestsRequesterKeepsGiftsOnAnErrorAndClearsThemOnAnEmptyList()
	{
		FacebookAppRequestsFromFriendsRequester requester = new FacebookAppRequestsFromFriendsRequester(_metadata);
		// The first request reads the sample file's me/apprequests, which begins with Ann's gift.
		requester.Request();
		FacebookRequest first = _metadata.GetAppRequests().First();
		Assert.Equal(new[] { "Ann", "101", "900_100", "{\"gift\":1}" }, new[] { first.FromName, first.FromFbId, first.RequestId, first.Data });

		// An empty body, then a missing entry, both leave the two gifts in place.
		GraphServer.Entries["me/apprequests"] = string.Empty;
		requester.Request();
		GraphServer.Entries.Remove("me/apprequests");
		requester.Request();
		Assert.Equal(2, _metadata.GetNumberOfRequests());

		// Only a well-formed empty list clears them.
		GraphServer.Entries["me/apprequests"] = "{\"data\":[]}";
		requester.Request();
		Assert.Equal(0, _metadata.GetNumberOfRequests());
	}
}

/// <summary>How the metadata requester reads the sample Graph file after logging in.</summary>
public class FacebookGameMetadataRequesterTests : GameTest
{
	[Fact]
	public void BeatActionsOwnObjectsAndNextPagesAreCreditedToTheirUsers()
	{
		// Replaces 102's beat actions: 603 carries its own level data, while 602 only links the
		// level object 702.
		GraphServer.Entries["102/clearitapp:beat?limit=500&fields=data,from"] = "{\"data\":[{\"id\":\"603\",\"from\":{\"id\":\"102\"},\"data\":{\"px_level\":3,\"px_score\":70,\"px_difficulty\":\"Hard\"}}," +
			"{\"id\":\"602\",\"from\":{\"id\":\"102\"},\"data\":{\"level\":{\"id\":\"702\"}}}]}";
		StartLoggedIn();
		FacebookGameMetadata metadata = Game.GetComponent<FacebookGameMetadata>();

		SortedList<int, CompletedLevel> easyLevel1 = metadata.GetFriendsWhoHaveCompletedLevel(1, DifficultyMapper.EASY_DIFFICULTY);
		Assert.Equal(new[] { 1500, 1100 }, easyLevel1.Keys);
		Assert.Equal(new[] { "100", "101" }, easyLevel1[1500].FbUserIds);
		Assert.Equal(new[] { "102" }, easyLevel1[1100].FbUserIds);
		Assert.Equal(new[] { "101" }, metadata.GetFriendsWhoHaveCompletedLevel(2, DifficultyMapper.MEDIUM_DIFFICULTY)[950].FbUserIds);
		Assert.Equal(new[] { "102" }, metadata.GetFriendsWhoHaveCompletedLevel(3, DifficultyMapper.HARD_DIFFICULTY)[70].FbUserIds);
		// Asks for the next page with the cursor from the sample file.
		Assert.Contains("GET 101/clearitapp:beat?limit=500&fields=data,from&after=NjAw", Log.ToString());

		Log.GetStringBuilder().Clear();
		// 300 seconds reach the five-minute refresh, which asks for beat actions again.
		Frames(300);
		Assert.Contains("GET 101/clearitapp:beat?limit=500&fields=data,from,", Log.ToString());
		Assert.DoesNotContain("GET 700?fields=data", Log.ToString());
	}

	[Fact]
	public void PicturesAreCutToTheMasksAlphaAndSilhouettesAreNotDownloaded()
	{
		Texture2D mask = (Texture2D)Resources.Load("Mask");
		mask.SetPixel(0, 0, new Color(1, 1, 1, 0));
		try
		{
			StartLoggedIn();
		}
		finally
		{
			// Restored in finally so a failed start-up does not leave the transparent pixel on the
			// mask.
			mask.SetPixel(0, 0, Color.white);
		}
		FacebookGameMetadata metadata = Game.GetComponent<FacebookGameMetadata>();

		Texture2D picture = metadata.GetProfilePictureFromId("101");
		// The mask is transparent at (0,0), so the picture is too; (1,1) keeps the downloaded
		// colour at full alpha.
		Assert.Equal(0f, picture.GetPixel(0, 0).a);
		Assert.Equal(new Color(200 / 255f, 150 / 255f, 100 / 255f, 1), picture.GetPixel(1, 1));
		// 102's picture is a silhouette, so nothing is downloaded and null comes back.
		Assert.Null(metadata.GetProfilePictureFromId("102"));
	}
}
