/*
 * An options window with a sound toggle, a Facebook log-out button that appears only while logged
 * in, and a Help button that hands over to another window through ShowHelpMenuAction. Each action
 * runs first and then closes the window. PlayerPreferences is read on every draw, so it must be
 * assigned before the window is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OptionsMenu : MenuWindow
{
    public PlayerPreferences PlayerPreferences { get; set; }

    public FacebookGameMetadata GameMetadata { get; set; }
    public SortedList<int, CompletedLevel> FriendsWhoHaveCompletedTheCurrentLevel { get; set; }

    public Action ShowHelpMenuAction { get; set; }

    private Texture2D _facebookIcon;

    // Use this for initialization
    void Start()
    {
        _facebookIcon = Resources.Load("FBtiny") as Texture2D;
    }

    public override void DrawWindow(int windowId)
    {
        GUILayout.Space(5);

        PXGUILayout.LabelShadowLight("Options", _titleStyle);

        GUILayout.Space(32);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // The label names the action, not the current state: with sound on, it reads Sound Off.
        if (PXGUILayout.ButtonShadowLight(this.PlayerPreferences.IsSoundOn() ? "Sound Off" : "Sound On", _buttonStyle))
        {
            this.PlayerPreferences.SetSoundOn(!this.PlayerPreferences.IsSoundOn());

            // Close box.
            IsVisible = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        if (FB.IsLoggedIn)
        {
            GUILayout.Space(1);
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            if (GUILayout.Button(new GUIContent("Log Out", _facebookIcon), _buttonStyle))
            {
                // After logging out, the per-level friend list is cleared (skipped when it is
                // null), along with the metadata's friend and score data; GameMetadata must be set
                // for this.
                FB.Logout();
                if (FriendsWhoHaveCompletedTheCurrentLevel != null)
                    FriendsWhoHaveCompletedTheCurrentLevel.Clear();
                GameMetadata.ClearFacebookFriendsAndScoreData();

                // Close box.
                IsVisible = false;
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        GUILayout.Space(1);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (PXGUILayout.ButtonShadowLight("Help", _buttonStyle))
        {
            // Invoked without a null check, so it must be assigned; it runs before this window
            // starts closing.
            ShowHelpMenuAction();

            // Close box.
            IsVisible = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }
}
