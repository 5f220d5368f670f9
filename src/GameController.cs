/*
 * Builds the game on its GameObject: Awake adds the look, textures, sound, a Facebook batch
 * executor, the game metadata with its requester and a background task runner, then five menu
 * windows and the tutorial, and joins them through callbacks and shared references. One
 * PlayerPreferences and one DifficultyMapper go to the metadata and the menus, and the batch
 * executor goes to both the metadata and its requester. FB.Init comes last, once everything is
 * joined, and its callback asks for the metadata when a session exists. Start opens the tutorial
 * for a first-time player, Update moves it on part by part, and OnGUI draws the Menu, Gifts and
 * Log In entry buttons only while nothing else is showing.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;

/// <summary>
/// The start: creates the game's components on this GameObject, joins them and opens the windows
/// from the entry buttons that the level screen would hold.
/// </summary>
public class GameController : MonoBehaviour
{
	/// <summary>
	/// Static, so every GameController shares it; SendGifts draws 0, 1 or 2 from it.
	/// </summary>
	private static System.Random _random = new System.Random();

	/// <summary>
	/// Created with the object, so they already exist when Awake hands them to the metadata and the
	/// menus.
	/// </summary>
	private readonly PlayerPreferences _playerPreferences = new PlayerPreferences();
	private readonly DifficultyMapper _difficultyMapper = new DifficultyMapper();
	private Appearance _appearance;
	private FacebookGameMetadata _gameMetadata;
	private FacebookGameMetadataRequester _gameMetadataRequester;
	private MainMenu _mainMenu;
	private OptionsMenu _optionsMenu;
	private HelpMenu _helpMenu;
	private BuffsMenu _buffsMenu;
	private ReceivedGiftsMenu _receivedGiftsMenu;
	private TutorialWindow _tutorialWindow;
	private MenuWindow[] _windows;

	private void Awake()
	{
		this._appearance = gameObject.AddComponent<Appearance>();
		gameObject.AddComponent<BlockTextures>();
		gameObject.AddComponent<AudioSource>();
		FacebookBatchRequestExecutor batchExecutor = gameObject.AddComponent<FacebookBatchRequestExecutor>();

		this._gameMetadata = gameObject.AddComponent<FacebookGameMetadata>();
		this._gameMetadata.Init(this._playerPreferences, this._difficultyMapper, batchExecutor);
		this._gameMetadata.SetOnCurrentUsersScoresUpdatedCallback(() => Debug.Log(this._gameMetadata.GetScores()));

		this._gameMetadataRequester = gameObject.AddComponent<FacebookGameMetadataRequester>();
		this._gameMetadataRequester.Init(this._gameMetadata, batchExecutor);

		BackgroundTaskRunner backgroundTaskRunner = gameObject.AddComponent<BackgroundTaskRunner>();
		backgroundTaskRunner.Init(this._gameMetadataRequester);
		backgroundTaskRunner.StartBackgroundTasks();

		this._mainMenu = gameObject.AddComponent<MainMenu>();
		this._optionsMenu = gameObject.AddComponent<OptionsMenu>();
		this._helpMenu = gameObject.AddComponent<HelpMenu>();
		this._buffsMenu = gameObject.AddComponent<BuffsMenu>();
		this._receivedGiftsMenu = gameObject.AddComponent<ReceivedGiftsMenu>();
		this._tutorialWindow = gameObject.AddComponent<TutorialWindow>();
		// The tutorial is left out here because OnGUI checks it on its own and Update steps it.
		this._windows = new MenuWindow[] { this._mainMenu, this._optionsMenu, this._helpMenu, this._buffsMenu, this._receivedGiftsMenu };

		// Restart and End Level act on the level screen, which is not part of this code.
		this._mainMenu.RestartTapped = () => LogEvents.LogButtonClick("Restart");
		this._mainMenu.QuitTapped = () => LogEvents.LogButtonClick("End Level");
		this._mainMenu.BuffsTapped = () => this._buffsMenu.IsVisible = true;
		this._mainMenu.OptionsTapped = () => this._optionsMenu.IsVisible = true;
		this._optionsMenu.PlayerPreferences = this._playerPreferences;
		this._optionsMenu.GameMetadata = this._gameMetadata;
		this._optionsMenu.ShowHelpMenuAction = () => this._helpMenu.IsVisible = true;
		this._buffsMenu.PlayerPreferences = this._playerPreferences;
		this._receivedGiftsMenu.PlayerPreferences = this._playerPreferences;
		this._receivedGiftsMenu.GameMetadata = this._gameMetadata;
		this._receivedGiftsMenu.SendGiftsTapped = this.SendGifts;
		this._tutorialWindow.SignInToFacebookTapped = this.SignInToFacebook;

		FB.Init(this.OnFacebookInitialised);
	}

	private void Start()
	{
		// The flag is stored as soon as the tutorial opens, so leaving partway through still keeps
		// it from opening again.
		if (!this._playerPreferences.HasSeenHelp())
		{
			this._tutorialWindow.Reset();
			this._tutorialWindow.IsTutorialActive = true;
			this._tutorialWindow.IsVisible = true;
			this._playerPreferences.SetHasSeenHelp(true);
		}
	}

	private void Update()
	{
		// A part of the tutorial hides itself when its last message is passed; the next part follows.
		if (this._tutorialWindow.IsTutorialActive && !this._tutorialWindow.IsVisible)
		{
			this._tutorialWindow.MoveToNextPart();
		}
	}

	private void OnGUI()
	{
		if (!this._appearance.Initialised || this._tutorialWindow.IsVisible || this._windows.Any(w => w.IsVisibleOrAnimating))
		{
			return;
		}
		if (PXGUILayout.ButtonShadowLight("Menu", this._appearance.TabletButtonStyle))
		{
			this._mainMenu.IsVisible = true;
		}
		if (PXGUILayout.ButtonShadowLight("Gifts", this._appearance.TabletButtonStyle))
		{
			this._receivedGiftsMenu.IsVisible = true;
		}
		// The && stops before the button call when logged in, so the Log In button is then not
		// drawn at all.
		if (!FB.IsLoggedIn && PXGUILayout.ButtonShadowLight("Log In", this._appearance.TabletButtonStyle))
		{
			this.SignInToFacebook();
		}
	}

	/// <summary>
	/// This is also the login callback, which ignores the login result: if no session came of it,
	/// nothing is requested.
	/// </summary>
	private void OnFacebookInitialised()
	{
		if (FB.IsLoggedIn)
		{
			this._gameMetadataRequester.Request();
		}
	}

	private void SignInToFacebook()
	{
		FB.Login("public_profile,user_friends,publish_actions", result => this.OnFacebookInitialised());
	}

	/// <summary>
	/// Sends one gift, a random helper (0 shuffle, 1 undo, 2 change colour), to the friends picked
	/// for invites; once it went out, gifts wait an hour before they are offered again.
	/// </summary>
	private void SendGifts()
	{
		string[] to = this._gameMetadata.GetFriendsToSendInvitesTo().Select(f => f.UserId).ToArray();
		// For example {"gift":1}, the JSON text that FacebookAppRequestsFromFriendsRequester reads
		// back from a request's data.
		string data = Json.Serialize(new Dictionary<string, object> { { "gift", _random.Next(0, 3) } });
		FB.AppRequest("Here's a free Helper for you!", to, data, "Send Gifts", result => {
			// A send that returns an error leaves the last-sent time as it was.
			if (string.IsNullOrEmpty(result.Error))
			{
				this._playerPreferences.UpdateTimeLastGiftsSent();
			}
		});
	}
}
