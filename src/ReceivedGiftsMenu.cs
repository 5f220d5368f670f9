/*
 * Lists Facebook app requests that carry helper gifts and lets the player accept them. On each GUI
 * pass, DrawWindow takes up to five requests not yet accepted from GameMetadata. It decodes each
 * request's JSON data for a gift number from 0 to 2 and draws a row with the sender's picture,
 * name, message and matching helper icon. Accept All deletes each request through the Graph API,
 * grants the helper in the delete callback, and marks the requests accepted locally at once. Send
 * Gifts, offered when the preferences allow it, hands over through SendGiftsTapped.
 */
using Facebook;
using Facebook.MiniJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ReceivedGiftsMenu : MenuWindow
{
    private GUIStyle _textStyle;
    private GUIStyle _goldTextStyle;
    private AudioClip _levelCompleteSound;

    private Texture2D _avatarIcon;
    private Texture2D _undosIcon;
    private Texture2D _shuffleIcon;
    private Texture2D _changeColourIcon;

    public FacebookGameMetadata GameMetadata { get; set; }

    public PlayerPreferences PlayerPreferences { get; set; }

    public Action SendGiftsTapped { get; set; }

    // Use this for initialization
	void Start () {
        _textStyle = new GUIStyle();
        _textStyle.font = Resources.Load("LondrinaSolid-Regular") as Font;
        _textStyle.fontSize = 14;
        _textStyle.alignment = TextAnchor.MiddleCenter;
        _textStyle.normal.textColor = Color.white;
        _textStyle.clipping = TextClipping.Clip;
        _textStyle.alignment = TextAnchor.MiddleLeft;

        _goldTextStyle = new GUIStyle();
        _goldTextStyle.font = Resources.Load("LondrinaSolid-Regular") as Font;
        _goldTextStyle.fontSize = 16;
        _goldTextStyle.alignment = TextAnchor.MiddleCenter;
        _goldTextStyle.normal.textColor = new Color32(235, 209, 137, 255);
        _goldTextStyle.clipping = TextClipping.Clip;
        _goldTextStyle.alignment = TextAnchor.MiddleLeft;

        _levelCompleteSound = Resources.Load("level_complete") as AudioClip;
        _avatarIcon = Resources.Load("Avatar") as Texture2D;

        _undosIcon = Resources.Load("undo") as Texture2D;
        _shuffleIcon = Resources.Load("shuffle") as Texture2D;
        _changeColourIcon = Resources.Load("changecolour") as Texture2D;
	}

    public override void DrawWindow(int windowId)
    {
        GUILayout.Space(5);

        PXGUILayout.LabelShadowLight("Gifts", _titleStyle);

        GUILayout.Space(5);

        // Re-queried on every GUI pass, so accepted requests drop out on the next frame. Take(5)
        // caps the list: with 7 pending, 5 show, and the other 2 appear after Accept All.
        List<FacebookRequest> appRequests = GameMetadata.GetAppRequests().Where(req => !req.IsAccepted).Take(5).ToList();
        if (appRequests.Any())
        {
            foreach (var req in appRequests)
            {

                // The request data is a JSON string. Only a JSON object decodes to a dictionary;
                // any other result skips the row but still counts toward the five.
                object giftData = Json.Deserialize(req.Data);
                var giftDataDictionary = giftData as Dictionary<string, object>;
                if (giftDataDictionary != null)
                {
                    // A dictionary without a "gift" key throws from the indexer. Convert.ToInt32
                    // turns the parser's numeric value into the gift number.
                    int gift = Convert.ToInt32(giftDataDictionary["gift"]);
                    // Numbers outside 0 to 2 get no row: 0 is shuffle, 1 is undo and 2 is change
                    // colour, matching the grants in Accept All.
                    if (gift >= 0 && gift <= 2)
                    {
                        GUILayout.BeginHorizontal(GUILayout.Height(40));
                        GUILayout.FlexibleSpace();

                        Texture2D profilePicture = GameMetadata.GetProfilePictureFromId(req.FromFbId);
                        // Falls back to the generic avatar when no picture is available for the
                        // sender.
                        if (profilePicture == null)
                            profilePicture = _avatarIcon;

                        // The 4-unit space inside this 32-high column lowers the 32 by 32 picture
                        // toward the middle of the 40-high row.
                        GUILayout.BeginVertical(GUILayout.Width(32), GUILayout.Height(32));
                        GUILayout.Space(4);
                        GUILayout.Label(profilePicture, GUILayout.Width(32), GUILayout.Height(32));
                        GUILayout.EndVertical();

                        GUILayout.Space(5);

                        GUILayout.BeginVertical(GUILayout.Width(155), GUILayout.Height(40));
                        PXGUILayout.LabelShadowDark(req.FromName, _goldTextStyle, GUILayout.Width(155));
                        PXGUILayout.LabelShadowDark(req.Message, _textStyle, GUILayout.Width(155));
                        GUILayout.EndVertical();

                        GUILayout.Space(5);

                        GUILayout.BeginVertical(GUILayout.Width(40), GUILayout.Height(40));
                        if (gift == 0)
                        {
                            GUILayout.Label(_shuffleIcon, GUILayout.Width(40), GUILayout.Height(40));
                        }
                        else if (gift == 1)
                        {
                            GUILayout.Label(_undosIcon, GUILayout.Width(40), GUILayout.Height(40));
                        }
                        else if (gift == 2)
                        {
                            GUILayout.Label(_changeColourIcon, GUILayout.Width(40), GUILayout.Height(40));
                        }
                        GUILayout.EndVertical();

                        GUILayout.FlexibleSpace();
                        GUILayout.EndHorizontal();
                    }
                }
            }

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();

            if (PXGUILayout.ButtonShadowLight("Accept All", _buttonStyle))
            {
                // Walks the same listed requests, so each tap accepts only the up-to-five requests
                // counted on screen.
                foreach (var req in appRequests)
                {
                    object giftData = Json.Deserialize(req.Data);
                    // Declared inside the loop, so each callback captures its own request's
                    // dictionary.
                    var giftDataDictionary = giftData as Dictionary<string, object>;
                    if (giftDataDictionary != null)
                    {
                        // The helper is granted only in the callback once the delete request to
                        // Facebook returns, and only when it succeeded.
                        FB.API(req.RequestId, HttpMethod.DELETE, result => {
                            if (!string.IsNullOrEmpty(result.Error))
                            {
                                return;
                            }
                            // A gift number outside 0 to 2 grants nothing; each successful delete
                            // adds exactly one helper.
                            int gift = Convert.ToInt32(giftDataDictionary["gift"]);
                            if (gift == 0)
                            {
                                PlayerPreferences.AddShuffle(1);
                            }
                            else if (gift == 1)
                            {
                                PlayerPreferences.AddUndo(1);
                            }
                            else if (gift == 2)
                            {
                                PlayerPreferences.AddChangeColour(1);
                            }
                        }, (Dictionary<string, string>)null);
                    }

                    // Runs for every listed request straight away, before any callback and even
                    // when the data did not decode, so the next pass hides them all.
                    req.SetAccepted();
                }

                // Plays once per tap, as the deletes are sent rather than when the helpers arrive,
                // and only while sound is on.
                PlayGotBuffSound();
            }

            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }
        else
        {
            GUILayout.Space(15);

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            PXGUILayout.LabelShadowDark("You haven't been sent any gifts!", _textStyle);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            PXGUILayout.LabelShadowDark("Why not send some to get the ball rolling?", _textStyle);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.Space(15);
        }


        // Shown in both branches, whenever the preferences allow sending.
        if (this.PlayerPreferences.CanSendGifts())
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            if (PXGUILayout.ButtonShadowLight("Send Gifts", _buttonStyle))
            {
                // Accepted requests are removed from the metadata before the window closes and the
                // send flow starts. SendGiftsTapped is called without a null check, so it must be
                // assigned.
                GameMetadata.RemoveAcceptedRequests();
                IsVisible = false;
                SendGiftsTapped();
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }
    }

    private void PlayGotBuffSound()
    {
        if (this.PlayerPreferences.IsSoundOn())
        {
            // Needs an AudioSource on the same GameObject; PlayOneShot layers the clip over
            // anything that source is already playing.
            GetComponent<AudioSource>().PlayOneShot(_levelCompleteSound);
        }
    }
}
