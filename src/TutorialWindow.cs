/*
 * Steps the player through a three-part tutorial shown in a help window, one message at a time.
 * Reset selects part one; NextTapped advances within the current part and hides the window at its
 * end; MoveToNextPart then switches to the next part and shows the window again. Part three's
 * messages are built in Start because they reference icons loaded there, and finishing part three
 * clears IsTutorialActive. DrawWindow lays out the current message with an optional icon and a
 * Facebook log-in button.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System;
using System.IO;

public class TutorialWindow : SmallHelpWindow
{
	private GUIStyle _textStyle;
	private GUIStyle _logInButtonStyle;
	private Texture2D _facebookIcon;
	private Texture2D _changeColourIcon;
	private Texture2D _undosIcon;
	private Texture2D _shuffleIcon;

	/// <summary>
	/// Filled in Start rather than at declaration because its entries need the icon textures loaded
	/// there.
	/// </summary>
	private TutorialMessage[] _messagesPart3;

	public bool IsTutorialActive { get; set; }
	public Action SignInToFacebookTapped { get; set; }

	private TutorialMessage[] _messagesPart1 = new TutorialMessage[]
	{ 
		new TutorialMessage { Message = "Clear all the blocks!" },
		new TutorialMessage { Message = "Tap a block in a group of 2 or more of the same colour." }
	};

	private TutorialMessage[] _messagesPart2 = new TutorialMessage[]
	{ 
		new TutorialMessage { Message = "Clearing blocks earns points! The more blocks you clear together, the higher the score." }
	};

	/// <summary>
	/// Points at the current part's array; MoveToNextPart compares references against it to pick
	/// the next part. Reset must run before DrawWindow or NextTapped, since both index it.
	/// </summary>
	private TutorialMessage[] _messages;

	private int _messageIndex;
	/// <summary>
	/// Set only when part three begins; tells NextTapped that reaching the last message ends the
	/// whole tutorial.
	/// </summary>
	private bool _isOnFinalPart;

	void Start ()
	{
		_textStyle = new GUIStyle();
		_textStyle.font = Resources.Load("LondrinaSolid-Regular") as Font;
		_textStyle.fontSize = 20;
		_textStyle.normal.textColor = Color.white;
		_textStyle.alignment = TextAnchor.MiddleCenter;
		_textStyle.fixedHeight = 35;
		_textStyle.wordWrap = true;

		_undosIcon = Resources.Load("undo") as Texture2D;
		_shuffleIcon = Resources.Load("shuffle") as Texture2D;
		_changeColourIcon = Resources.Load("changecolour") as Texture2D;

		_logInButtonStyle = new GUIStyle();
		_logInButtonStyle.font = Resources.Load("LondrinaSolid-Regular") as Font;
		_logInButtonStyle.fontSize = 16;
		_logInButtonStyle.contentOffset = new Vector2(0, -6);
		_logInButtonStyle.alignment = TextAnchor.MiddleCenter;
		_logInButtonStyle.normal.textColor = new Color32(0, 0, 0, 153);
		_logInButtonStyle.normal.background =  Resources.Load(Path.Combine("Menu", "ButtonBuy")) as Texture2D;
		_logInButtonStyle.fixedWidth = 95;
		_logInButtonStyle.fixedHeight = 49;

		_facebookIcon = Resources.Load("FBtiny") as Texture2D;

		_messagesPart3 = new TutorialMessage[]
		{ 
			new TutorialMessage { Message = "Helpers can be used to aid your progress through the game" },
			new TutorialMessage { Message = "Shuffle rearranges the blocks around the grid", Icon = _shuffleIcon },
			new TutorialMessage { Message = "Undo lets you revert the last change made to the grid", Icon = _undosIcon },
			new TutorialMessage { Message = "Change Colour will turn the next block tapped on into a different colour", Icon = _changeColourIcon },
			new TutorialMessage { Message = "We've provided some Helpers to get you going." },
			new TutorialMessage { Message = "Free Helpers can be sent to friends via Facebook!", ShowFacebookButton = true }
		};

	}
	
	public void Reset()
	{
		_isOnFinalPart = false;
		_messageIndex = 0; 
		_messages = this._messagesPart1;
	}

	private void MoveToPart2()
	{
		_messages = this._messagesPart2;
		_messageIndex = 0;
		this.IsVisible = true;
	}

	private void MoveToPart3()
	{
		_isOnFinalPart = true;
		_messages = this._messagesPart3;
		_messageIndex = 0;
		this.IsVisible = true;
	}

	public void MoveToNextPart()
	{
		// From part three neither branch matches, so nothing changes.
		if (_messages == this._messagesPart1)
		{
			MoveToPart2();
		}
		else if (_messages == this._messagesPart2)
		{
			MoveToPart3();
		}
	}

	public override void DrawWindow(int windowId)
	{ 
		GUILayout.BeginVertical();
		{
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			{
				GUILayout.FlexibleSpace();

				var text = _messages[_messageIndex];
				// Messages with the log-in button get a narrower label to leave room for it.
				var width = text.ShowFacebookButton ? 180 : 250;
				PXGUILayout.LabelShadowDark(text.Message, _textStyle, GUILayout.Width(width));
				if (text.Icon != null)
				{
					GUILayout.Label(text.Icon, GUILayout.Width(40), GUILayout.Height(40));
				}

				// Short-circuit evaluation means the button is drawn and checked for a click only
				// when the message asks for it and the player is not logged in.
				if (text.ShowFacebookButton && 
				    !FB.IsLoggedIn && 
				    GUILayout.Button(new GUIContent("Log In!", _facebookIcon), _logInButtonStyle))
				{
					LogEvents.LogSingleEvent("FBSignIn - TutorialWindow", 1);
					SignInToFacebookTapped();
				}

				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndVertical();
	}

	public override void NextTapped ()
	{
		// Example: part one has two messages, so from index 0 a tap moves to 1, and the next tap
		// hides the window and resets the index to 0.
		if (_messageIndex + 1 < _messages.Length)
		{
			_messageIndex++;
		}
		else
		{
			IsVisible = false;
			_messageIndex = 0;

			if (_isOnFinalPart)
			{
				IsTutorialActive = false;
			}
		}
	}
	
	internal class TutorialMessage
	{
		public string Message { get; set; }
		public Texture2D Icon { get; set; }
		public bool ShowFacebookButton { get; set; }
	}
}
