/*
 * Checks single game classes outside the full game flow: helper counts, progress and gift timing
 * in PlayerPreferences, the difficulty name mapping, window sliding and back-key handling on a
 * MainMenu, level map positions, screen-scaled sizes in Appearance, block and background textures,
 * the shadowed button and two small utilities. Components go on a bare GameObject and run through
 * Frames, and values are checked against fixed numbers for the 640 x 1136 screen that GameTest
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Preferences, mapping, windows, layout, textures and helpers.</summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// Built before GameTest clears PlayerPrefs, so it must read stored values at each call.
	/// </summary>
	private readonly PlayerPreferences _preferences = new PlayerPreferences();

	[Fact]
	public void HelpersStartAtTenFiveFiveAndCountUpAndDown()
	{
		Assert.Equal(new[] { 10, 5, 5 }, new[] { _preferences.GetUndosLeft(), _preferences.GetChangeColourLeft(), _preferences.GetShuffleLeft() });
		// Undos 10+3−1 = 12, change colours 5+2−1 = 6, shuffles 5−1 = 4.
		_preferences.AddUndo(3);
		_preferences.RemoveAnUndo();
		_preferences.AddChangeColour(2);
		_preferences.RemoveChangeColour();
		_preferences.RemoveAShuffle();
		Assert.Equal(new[] { 12, 6, 4 }, new[] { _preferences.GetUndosLeft(), _preferences.GetChangeColourLeft(), _preferences.GetShuffleLeft() });
	}

	[Fact]
	public void ProgressNeverLowersAndTopScoreOnlyRises()
	{
		// Completing level 5 of difficulty 3 unlocks 6, the later level 2 does not lower it, and
		// difficulty 4 stays at 1; the lower score of 90 keeps 100.
		_preferences.UpdateLevelProgress(3, 5);
		_preferences.UpdateLevelProgress(3, 2);
		_preferences.UpdateTopScore(100, 3, 5);
		_preferences.UpdateTopScore(90, 3, 5);

		Assert.Equal(6, _preferences.GetUnlockedLevelNumber(3));
		Assert.Equal(1, _preferences.GetUnlockedLevelNumber(4));
		Assert.Equal(100, _preferences.GetTopScoreForLevel(3, 5));
	}

	[Fact]
	public void GiftsAreOfferedAgainAnHourAfterTheLastSendAndSoundIsOnByDefault()
	{
		Assert.True(_preferences.CanSendGifts());
		Assert.True(_preferences.IsSoundOn());
		_preferences.UpdateTimeLastGiftsSent();
		Assert.False(_preferences.CanSendGifts());

		// A send stored as 61 minutes ago is older than an hour, so gifts are offered again.
		PlayerPrefs.SetString("TIME_LAST_SENT_GIFT", (DateTime.UtcNow - TimeSpan.FromMinutes(61)).Ticks.ToString());
		Assert.True(_preferences.CanSendGifts());
	}

	[Fact]
	public void DifficultyNamesAndIdsMapBothWaysAndUnknownGivesEmptyAndMinusOne()
	{
		DifficultyMapper mapper = new DifficultyMapper();
		string[] names = { "Easy", "Medium", "Hard", "Insane" };

		// Ids 3 to 6 map to the four names both ways; 7 gives an empty string, and lower-case
		// "easy" gives −1, so names match by case.
		Assert.Equal(names, Enumerable.Range(3, 4).Select(mapper.GetDifficultyNameFromId));
		Assert.Equal(Enumerable.Range(3, 4), names.Select(mapper.GetDifficultyIdFromName));
		Assert.Equal(string.Empty, mapper.GetDifficultyNameFromId(7));
		Assert.Equal(-1, mapper.GetDifficultyIdFromName("easy"));
	}

	[Fact]
	public void WindowSlideEndsAfterItsDuration()
	{
		MainMenu menu = new GameObject("Game").AddComponent<MainMenu>();
		menu.IsVisible = true;
		// The slide is still running after 0.3 s (18 frames) and has ended by 0.35 s (21 frames).
		Frames(0.3f);
		Assert.NotEqual(menu.windowEndCenter, menu.windowFrame.center);
		Frames(0.05f);
		Assert.Equal(menu.windowEndCenter, menu.windowFrame.center);

		menu.IsVisible = false;
		Frames(0.3f);
		// Hiding also slides, so the window counts as visible or animating until the slide ends.
		Assert.True(menu.IsVisibleOrAnimating);
		Frames(0.05f);
		Assert.False(menu.IsVisibleOrAnimating);
	}

	[Fact]
	public void BackKeyClosesOnlyOnAndroidAndNotWhenAlreadyHandled()
	{
		MainMenu menu = new GameObject("Game").AddComponent<MainMenu>();
		menu.IsVisible = true;
		// Not Android, so Escape is ignored.
		Application.platform = RuntimePlatform.LinuxPlayer;
		EngineHost.KeyUp(KeyCode.Escape);
		Frames(1);
		Assert.True(menu.IsVisible);

		Application.platform = RuntimePlatform.Android;
		// A set BackButtonHandled swallows one Escape and is cleared, so the next Escape closes
		// the menu.
		menu.BackButtonHandled = true;
		EngineHost.KeyUp(KeyCode.Escape);
		Frames(1);
		Assert.True(menu.IsVisible);
		Assert.False(menu.BackButtonHandled);

		EngineHost.KeyUp(KeyCode.Escape);
		Frames(1);
		Assert.False(menu.IsVisible);
	}

	[Fact]
	public void TempleMapPlacesTwentyLevelsOnceAtTheirPositions()
	{
		TempleLocationBuilder builder = new TempleLocationBuilder();
		// Positions are offsets added to the rect's x and y; a second Build with another rect
		// returns the same list, so only the first call's rect counts.
		IList<TempleLocationBuilder.LevelLocation> levels = builder.Build(new Rect(10, 20, 0, 0));
		float[] x = { 22, 56, 90, 124, 222, 256, 290, 324, 55, 92, 129, 221, 258, 295, 90, 127, 224, 261, 129, 222 };
		float[] y = { 225, 225, 225, 225, 225, 225, 225, 225, 172, 172, 172, 172, 172, 172, 122, 122, 122, 122, 72, 72 };

		Assert.Equal(Enumerable.Range(1, 20), levels.Select(l => l.LevelNumber));
		Assert.Equal(x.Select(v => v + 10), levels.Select(l => l.Location.x));
		Assert.Equal(y.Select(v => v + 20), levels.Select(l => l.Location.y));
		Assert.Same(levels, builder.Build(new Rect(0, 0, 0, 0)));
	}

	[Fact]
	public void AppearanceSizesForTheScreenAndRebuildsSizeBoundStylesAfterAChange()
	{
		Appearance appearance = new GameObject("Game").AddComponent<Appearance>();
		Frames(0.05f);
		Assert.True(appearance.Initialised);
		Assert.Equal(new[] { 128, 128, 115, 115, 16 }, new[] { appearance.NavigationButtonWidth, appearance.NavigationButtonHeight, appearance.BuffButtonWidth, appearance.BuffButtonHeight, appearance.Padding });
		Assert.Equal(1005f, appearance.GridHeight);
		// At 640 wide, font size 24 scales to 48.
		Assert.Equal(48, appearance.ScaledFontSize(24));
		Assert.Equal(90f, appearance.BackButtonStyle.fixedWidth);

		// Halving both dimensions halves the back button width from 90 to 45.
		Screen.width = 320;
		Screen.height = 568;
		Frames(0.05f);
		Assert.True(appearance.HasScreenDimensionChanged());
		Assert.Equal(45f, appearance.BackButtonStyle.fixedWidth);
		Assert.Equal(86f, appearance.LockButtonStyle.fixedWidth);
	}

	[Fact]
	public void BlockTexturesComeFromEachColoursFolderAndBackgroundsAreBuiltOnce()
	{
		BlockTextures blocks = new GameObject("Game").AddComponent<BlockTextures>();
		Frames(0.05f);

		// Colours 1 to 6 map to the block textures; 0 and 7 give null.
		Assert.Equal(new[] { "RedBlock", "CyanBlock", "GreenBlock", "YellowBlock", "OrangeBlock", "PurpleBlock" }, Enumerable.Range(1, 6).Select(c => blocks.GetBlockTexture(c).name));
		Assert.Null(blocks.GetBlockTexture(0));
		Assert.Null(blocks.GetBlockTexture(7));
		TextureBuilder builder = new TextureBuilder();
		Texture2D transparent = builder.GetTransparentBackgroundTexture();
		// Black at half alpha, and a new TextureBuilder gives the same texture, so one is shared
		// across instances.
		Assert.Equal(new Color(0, 0, 0, 0.5f), transparent.GetPixel(9, 9));
		Assert.Same(transparent, new TextureBuilder().GetTransparentBackgroundTexture());
	}

	[Fact]
	public void ShadowedButtonDrawsItsShadowBelowTheTextAndLeavesTheStyleAlone()
	{
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.red;
		// A tap queued for control 1 makes the button report a press.
		EngineHost.Tap(1);

		Assert.True(PXGUILayout.ButtonShadowDark("Go", style));
		List<GUIDrawing> drawn = EngineHost.Drawn;
		// A button, then a shadow label 1.5 below the button's rect, then the text label on the
		// button's rect; the style's text colour is left red.
		Assert.Equal(new[] { "button", "label", "label" }, drawn.Select(d => d.Kind));
		Assert.Equal(drawn[0].Rect.y + 1.5f, drawn[1].Rect.y);
		Assert.Equal(drawn[0].Rect, drawn[2].Rect);
		Assert.Equal(Color.red, style.normal.textColor);
	}

	[Fact]
	public void ReverseComparerSortsHighestFirstAndKeysJoinAsText()
	{
		List<int> numbers = new List<int> { 1, 3, 2 };
		// Flips the default order, so 1, 3, 2 sorts to 3, 2, 1.
		numbers.Sort(new ReverseComparer<int>(Comparer<int>.Default));

		Assert.Equal(new[] { 3, 2, 1 }, numbers);
		// GetAllKeys joins the keys with ", ".
		Assert.Equal("a, b", new Dictionary<string, int> { { "a", 1 }, { "b", 2 } }.GetAllKeys());
	}
}
