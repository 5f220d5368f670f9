/*
 * A menu window with five stacked buttons. Each tap hides the window, and every button except
 * Continue then calls its matching Action so the owner can react, for example by opening another
 * window. The button style is rebuilt in Start with the same values as the base class's shared
 * button style.
 */
using System;
using UnityEngine;
using System.IO;

public class MainMenu : MenuWindow
{
    public Texture2D buttonTexture;
    public GUIStyle buttonStyle;

    /// <summary>
    /// All four Action properties are invoked without a null check, so each must be assigned before
    /// its button can be tapped.
    /// </summary>
    public Action RestartTapped { get; set; }

    public Action BuffsTapped { get; set; }
    
    public Action QuitTapped { get; set; }

    public Action OptionsTapped { get; set; }

    // Use this for initialization
    void Start()
    {
        buttonTexture = Resources.Load(Path.Combine("Menu", "Button")) as Texture2D;

        buttonStyle = new GUIStyle();
        buttonStyle.font = Resources.Load("LondrinaSolid-Regular") as Font;
        buttonStyle.fontSize = 24;
        // Shifts the label up 6 pixels inside the 162 by 49 button background.
        buttonStyle.contentOffset = new Vector2(0, -6);
        buttonStyle.alignment = TextAnchor.MiddleCenter;
        buttonStyle.normal.textColor = new Color32(0, 0, 0, 153);
        buttonStyle.normal.background = buttonTexture;
        buttonStyle.fixedWidth = 162;
        buttonStyle.fixedHeight = 49;
    }

    public override void DrawWindow(int windowID)
    {
        GUI.depth = 0;

        GUILayout.Space(5);

        PXGUILayout.LabelShadowLight("Main Menu", _titleStyle);

        GUILayout.Space(32);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // Continue only hides the window; the base class then runs the slide-out.
        if (PXGUILayout.ButtonShadowLight("Continue", buttonStyle))
        {
            IsVisible = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.Space(1);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (PXGUILayout.ButtonShadowLight("Restart", buttonStyle))
        {
            // Hiding comes first, so a callback that shows another window does so while this one
            // starts sliding out.
            IsVisible = false;
            RestartTapped();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.Space(1);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (PXGUILayout.ButtonShadowLight("Helpers", buttonStyle))
        {
            IsVisible = false;
            BuffsTapped();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.Space(1);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (PXGUILayout.ButtonShadowLight("Options", buttonStyle))
        {
            IsVisible = false;
            OptionsTapped();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.Space(1);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (PXGUILayout.ButtonShadowLight("End Level", buttonStyle))
        {
            IsVisible = false;
            QuitTapped();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

}
