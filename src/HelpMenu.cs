/*
 * Shows a help window in two modes picked by ShowBuffInfoPageOnly: a single page describing the
 * three helpers, or a paged walkthrough of the game rules. Start turns the helper page on, so the
 * first showing is that page. Its button clears the flag and closes the window, so later showings
 * page through the rules from the first entry unless the flag is set again. DrawWindow picks the
 * mode and the text on each GUI pass. DrawHelp lays out the page and handles its button, either
 * advancing the page index or closing.
 */
using UnityEngine;

public class HelpMenu : MenuWindow
{
    private bool _showBuffInfoPage;
    private int _helpTextToShow;
    /// <summary>
    /// The last of the five entries, "Helpers", is only ever used as the title of the final page,
    /// which shows the helper rows instead of a text body.
    /// </summary>
    static string[] _helpText = { "To play Monumental, simply tap on blocks in groups of 2 or more - the larger the better!",
                                  "To finish a level you must clear ALL of the blocks.",
                                  "When a column is emptied, the blocks on the right will move on over to fill the gap.",
                                  "Points are awarded based on how many blocks of the same colour you remove in one go.",
                                  "Helpers" };

    public bool ShowBuffInfoPageOnly
    {
        get { return _showBuffInfoPage; }
        // Every assignment also rewinds the paged help to entry 0, even when the flag keeps its
        // value.
        set { _showBuffInfoPage = value; _helpTextToShow = 0; }
    }

    private GUIStyle _helpTextStyle;

    private GUIStyle _buffsButtonStyle;

    private Texture2D _changeColourIcon;
    private Texture2D _undosIcon;
    private Texture2D _shuffleIcon;

    void Start()
    {
        ShowBuffInfoPageOnly = true;

        Font londrina = Resources.Load("LondrinaSolid-Regular") as Font;

        // Shared by the paged text, boxed at 200 by 150, and by the three helper descriptions,
        // each 178 wide; word wrap lets the longer sentences span several lines.
        _helpTextStyle = new GUIStyle();
        _helpTextStyle.font = londrina;
        _helpTextStyle.fontSize = 18;
        _helpTextStyle.normal.textColor = Color.white;
        _helpTextStyle.alignment = TextAnchor.MiddleCenter;
        _helpTextStyle.wordWrap = true;
        
        _buffsButtonStyle = new GUIStyle();
        _buffsButtonStyle.font = londrina;
        _buffsButtonStyle.fixedWidth = 40;
        _buffsButtonStyle.fixedHeight = 40;
        _buffsButtonStyle.wordWrap = true;

        _undosIcon = Resources.Load("undo") as Texture2D;
        _shuffleIcon = Resources.Load("shuffle") as Texture2D;
        _changeColourIcon = Resources.Load("changecolour") as Texture2D;
    }
    
    public override void DrawWindow(int windowID)
    {
        if (ShowBuffInfoPageOnly)
        {
            DrawHelp("Clear all the blocks!", "Got it!", true);
        }
        else
        {
            // With five entries this is true only at index 4. Entries 0 to 3 get a Next button and
            // the text layout, and entry 4 gets Finish with the helper layout.
            bool lastHelp = _helpTextToShow >= _helpText.Length - 1;

            // The index stays within 0 to 4, because it only grows through the Next branch, and
            // that branch is not drawn on the last entry.
            string helpText = _helpText[_helpTextToShow];
            DrawHelp(helpText, lastHelp ? "Finish" : "Next", lastHelp);
        }
    }

    private void DrawHelp(string text, string buttonText, bool showBuffsInfo)
    {
        GUILayout.Space(5);

        // In helper mode the passed text becomes the title, which is how the final paged entry
        // shows "Helpers" as its heading.
        if (showBuffsInfo)
        {
            PXGUILayout.LabelShadowLight(text, _titleStyle);
        }
        else
        {
            PXGUILayout.LabelShadowLight("Help", _titleStyle);
        }

        GUILayout.Space(10);

        if (!showBuffsInfo)
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            PXGUILayout.LabelShadowDark(text, _helpTextStyle, GUILayout.Width(200), GUILayout.Height(150));
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

        }
        
        if (showBuffsInfo)
        {
            GUILayout.Space(15);

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // Only shows the icon as a fixed 40 by 40 button beside its description; the returned
            // click state is not read.
            GUILayout.Button(new GUIContent(_shuffleIcon), _buffsButtonStyle);
            PXGUILayout.LabelShadowDark("Shuffle: rearrange the blocks around the grid", _helpTextStyle, GUILayout.Width(178));
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.Space(15);

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Button(new GUIContent(_undosIcon), _buffsButtonStyle);
            PXGUILayout.LabelShadowDark("Undo: revert the last change made to the grid", _helpTextStyle, GUILayout.Width(178));
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.Space(15);

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Button(new GUIContent(_changeColourIcon), _buffsButtonStyle);
            PXGUILayout.LabelShadowDark("Change Colour: change the colour of the next block tapped on", _helpTextStyle, GUILayout.Width(178));
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.Space(10);
        }

        GUILayout.Space(15);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (PXGUILayout.ButtonShadowLight(buttonText, _buttonStyle))
        {
            // Both the single helper page and the last paged entry land here. Clearing the flag
            // rewinds the index to 0, and the window slides out.
            if (showBuffsInfo)
            {
                ShowBuffInfoPageOnly = false;
                IsVisible = false;
            }
            else
            {
                // On the paged help this advances one entry; the last page is drawn with the
                // helpers layout, whose button restarts at the first entry.
                _helpTextToShow++;
            }
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

}
