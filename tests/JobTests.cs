/*
 * Plays the whole game through GameController by tapping buttons by their shown text and running
 * frames. Each test covers one job: the tutorial, loading on log-in, the periodic refresh, the
 * pause and options menus, help, the shop, gifts, score posting and app events. Results are read
 * from the shown screen lines, from Debug output captured in Log, and from a PlayerPreferences
 * that sees what the game stores.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Facebook;
using UnityEngine;
using Xunit;

/// <summary>One test a job, through the GameController as the example runs it.</summary>
public class JobTests : GameTest
{
	/// <summary>
	/// Field initialisers run before GameTest's constructor clears PlayerPrefs, so the asserts rely
	/// on this object reading stored values at each call.
	/// </summary>
	private PlayerPreferences Preferences = new PlayerPreferences();

	[Fact]
	public void StartShowsTheFirstTutorialPartOnTheFirstRun()
	{
		Start(seenHelp: false);

		Assert.Contains("Clear all the blocks!", Shown);
		Assert.True(Preferences.HasSeenHelp());
	}

	[Fact]
	public void TutorialPagesThroughItsThreePartsAndOffersLogInAtTheEnd()
	{
		Start(seenHelp: false);
		// Eight Forward taps reach the tutorial's last page.
		for (int i = 0; i < 8; i++)
		{
			Tap("Forward");
		}
		Assert.Contains("Free Helpers can be sent to friends via Facebook!", Shown);
		Tap("Log In!");
		Assert.True(FB.IsLoggedIn);
		Assert.DoesNotContain("[1] Log In!", Shown);

		Tap("Forward");
		Assert.Equal(new[] { "[1] Menu", "[2] Gifts" }, Shown);

		// A second start: MoveToNextPart, called directly, jumps to the next part's text.
		EngineHost.Reset();
		Start(seenHelp: false);
		Tap("Forward");
		Game.GetComponent<TutorialWindow>().MoveToNextPart();
		Frames(1);
		Assert.Contains("Clearing blocks earns points! The more blocks you clear together, the higher the score.", Shown);
	}

	[Fact]
	public void LogInLoadsScoresProgressAndGifts()
	{
		StartLoggedIn();

		// Per-difficulty counts of scores from the sample data.
		Assert.Contains("e: 1 m: 1 h: 0 i: 0", Log.ToString());
		Assert.Equal(1500, Preferences.GetTopScoreForLevel(DifficultyMapper.EASY_DIFFICULTY, 1));
		Assert.Equal(3, Preferences.GetUnlockedLevelNumber(DifficultyMapper.MEDIUM_DIFFICULTY));
		Tap("Gifts");
		Assert.Equal(new[] { "Window", "Gifts", "picture 50x50", "Ann", "Here's a free Helper for you!", "undo", "Avatar", "Cat", "Have a Helper!", "changecolour" }, Shown.Take(10));
	}

	[Fact]
	public void ScoresAndGiftsAreFetchedAgainEveryFiveMinutes()
	{
		StartLoggedIn();
		// 290 s plus 10 s crosses the five-minute refresh; emptying apprequests first shows the
		// gifts were fetched again and cleared.
		Frames(290);
		Log.GetStringBuilder().Clear();
		GraphServer.Entries["me/apprequests"] = "{\"data\":[]}";

		Frames(10);

		Assert.Contains("Graph batch: GET 101/clearitapp:beat", Log.ToString());
		Assert.Equal(0, Game.GetComponent<FacebookGameMetadata>().GetNumberOfRequests());
	}

	[Fact]
	public void PauseMenuButtonsOpenTheirWindowsAndTheBackKeyCloses()
	{
		StartLoggedIn();
		Tap("Menu");
		Assert.Equal(new[] { "Window", "Main Menu", "[1] Continue", "[2] Restart", "[3] Helpers", "[4] Options", "[5] End Level", "[6] Close" }, Shown);
		Tap("Restart");
		// Logged as an app event because the player is logged in.
		Assert.Contains("app event: Button  {\"Button\":\"Restart\"}", Log.ToString());

		Tap("Menu");
		Tap("Helpers");
		Assert.Contains("Get Helpers", Shown);
		// GameTest sets the platform to Android, so Escape closes the Helpers window.
		EngineHost.KeyUp(KeyCode.Escape);
		Frames(1);
		Assert.Contains("[1] Menu", Shown);

		Tap("Menu");
		Tap("Close");
		Tap("Menu");
		Tap("Options");
		Assert.Contains("Options", Shown);
	}

	[Fact]
	public void OptionsTurnSoundOffLogOutAndOpenHelp()
	{
		StartLoggedIn();
		Tap("Menu");
		Tap("Options");
		Tap("Sound Off");
		Assert.Equal(0, PlayerPrefs.Entries["SOUNDS_ON"]);

		Tap("Menu");
		Tap("Options");
		// After logging out, the gift list is empty.
		Tap("Log Out");
		Tap("Gifts");
		Assert.Contains("You haven't been sent any gifts!", Shown);

		Tap("Close");
		Tap("Menu");
		Tap("Options");
		Tap("Help");
		Assert.Contains("Clear all the blocks!", Shown);
	}

	[Fact]
	public void HelpShowsTheHelpersPageThenEveryHelpPageFromTheFirst()
	{
		Start();
		Tap("Menu");
		Tap("Options");
		Tap("Help");
		// The first Help opens a page closed by "Got it!"; after that each Help opens at the "To
		// play" page, with five pages and Finish at the end.
		Tap("Got it!");
		for (int round = 0; round < 2; round++)
		{
			Tap("Menu");
			Tap("Options");
			Tap("Help");
			Assert.StartsWith("To play", Shown[2]);
			for (int page = 0; page < 3; page++)
			{
				Tap("Next");
			}
			Assert.Contains("Points are awarded based on how many blocks of the same colour you remove in one go.", Shown);
			Tap("Next");
			Tap("Finish");
		}
	}

	[Fact]
	public void HelpersShopBuyIsUnpaidAndACompletedPurchaseCredits()
	{
		Start();
		Tap("Menu");
		Tap("Helpers");
		Assert.Equal(3, Shown.Count(s => s.EndsWith("] Buy")));
		Tap("Buy");
		// Buy is left unpaid, so shuffles stay at 5; the product id is read from the log message.
		string id = Regex.Match(Log.ToString(), @"Purchase of (\S+) not completed: unpaid").Groups[1].Value;
		Assert.Equal(5, Preferences.GetShuffleLeft());

		// Completing that purchase raises shuffles from 5 to 20 and plays level_complete.
		Unibiller.CompletePurchaseForTest(id);
		Assert.Equal(20, Preferences.GetShuffleLeft());
		Assert.Contains("sound: level_complete", Log.ToString());

		// The same id prefix with ".pack" adds 10 of each: undos 10→20, change colours 5→15,
		// shuffles 20→30.
		Unibiller.CompletePurchaseForTest(id.Substring(0, id.LastIndexOf('.')) + ".pack");
		Assert.Equal(new[] { 20, 15, 30 }, new[] { Preferences.GetUndosLeft(), Preferences.GetChangeColourLeft(), Preferences.GetShuffleLeft() });
	}

	[Fact]
	public void GiftsAcceptAllCreditsHelpersAndSendGiftsWaitsAnHour()
	{
		StartLoggedIn();
		Tap("Gifts");
		Tap("Accept All");
		Assert.Contains("Graph DELETE 900_100", Log.ToString());
		// The sample gifts add one undo and one change colour to the starting 10 and 5.
		Assert.Equal(11, Preferences.GetUndosLeft());
		Assert.Equal(6, Preferences.GetChangeColourLeft());

		Tap("Send Gifts");
		// One request to three friends with a gift of 0 to 2; the Send Gifts button then stays
		// hidden for an hour.
		Assert.Matches("Graph POST apprequests to=(101|102|103)(,(101|102|103)){2}&.*data={\"gift\":[012]}", Log.ToString());
		Tap("Gifts");
		Assert.DoesNotContain(Shown, s => s.EndsWith("] Send Gifts"));
	}

	[Fact]
	public void ScoreSenderPostsTheBeatenLevel()
	{
		StartLoggedIn();

		// Level, score, difficulty name.
		new FacebookScoreSender().PostScore(3, 900, "Hard");

		Assert.Matches("Graph POST me/clearitapp:beat/level level=.*\"px_level\":3,\"px_score\":900,\"px_level_name\":\"Level 3\",\"px_difficulty\":\"Hard\"", Log.ToString());
	}

	[Fact]
	public void AppEventsAreLoggedOnlyWhileLoggedIn()
	{
		Start();
		Tap("Menu");
		Tap("Helpers");
		// Not logged in, so Buy logs no app event; after logging in it logs one.
		Tap("Buy");
		Assert.DoesNotContain("app event", Log.ToString());

		Tap("Close");
		Tap("Log In");
		Tap("Menu");
		Tap("Helpers");
		Tap("Buy");
		Assert.Contains("app event: Button  {\"Button\":\"Buy: Shuffle\"}", Log.ToString());
	}
}
