/*
 * Base for the modal windows: it dims the screen, slides a framed window up from below, lets the
 * subclass lay out the contents, and slides the window back down on close. Awake builds shared
 * styles and frames from a 320 by 568 reference layout. Update advances the slide each frame and
 * handles the Android back key. OnGUI draws the overlay, scales the GUI to fit the screen and
 * hands layout to DrawWindow. Only the IsVisible setter starts a slide.
 */
using System;
using UnityEngine;
using System.IO;

public abstract class MenuWindow : MonoBehaviour
{
    public float referenceWidth = 320;
    public float referenceHeight = 568;

    public Texture2D _overlayTexture;
    public float _overlayAlpha;
    public Texture2D _backgroundTexture;
    public Rect referenceFrame;
    public Vector3 scale;
    public Rect windowFrame;
    private Rect _screenFrame;

    public float windowAnimationDuration = 0.35f;
    public Vector2 windowStartCenter;
    public Vector2 windowEndCenter;

    private float progress = 0.0f;

    private bool _isAnimating;
    private bool _isReversing = false;

    private Texture2D _windowTexture;
    private GUIStyle _windowStyle;
    private GUIStyle _closeButtonStyle;

    protected GUIStyle _titleStyle;
    protected GUIStyle _buttonStyle;

    private bool _isVisible;

    /// <summary>
    /// Mirror example: a window closing at progress 0.3 sits 30% of the way down; reopening sets
    /// progress to 0.7 on the upward path, which is the same spot. A change in the same direction
    /// while animating leaves progress alone.
    /// </summary>
    public bool IsVisible {
        get { return _isVisible; }
        // Any change restarts the animation in the new direction; a reversal mid-slide mirrors the
        // progress, so the window turns back from where it is.
        set { if (_isAnimating && _isReversing == value) progress = 1 - progress; _isVisible = value; _isReversing = !_isVisible; if (!_isAnimating) _isAnimating = true; }
    }

    public bool IsVisibleOrAnimating
    {
        get { return IsVisible || _isAnimating; }
    }

    public bool HasBackButton { get; set; }

    /// <summary>
    /// Cleared after every Android back-key release; setting it to true beforehand makes this
    /// window ignore that one press.
    /// </summary>
    public bool BackButtonHandled { get; set; }

    public Action BackButtonTapped { get; set; }

    void Awake()
    {
        HasBackButton = true;

        _windowStyle = new GUIStyle();
        _windowTexture = Resources.Load(Path.Combine("Menu", "Window")) as Texture2D;

        _titleStyle = new GUIStyle();
        _titleStyle.font = Resources.Load("LondrinaSolid-Regular") as Font;
        _titleStyle.fontSize = 24;
        _titleStyle.alignment = TextAnchor.MiddleCenter;
        _titleStyle.normal.textColor = new Color32(0, 0, 0, 153);
        _titleStyle.fixedHeight = 34;

        // A 1 by 1 black texture stretched over the whole screen; OnGUI tints it with
        // _overlayAlpha, which the animation moves between 0 and 0.5.
        _overlayTexture = new Texture2D(1, 1);
        _overlayTexture.SetPixel(0, 0, Color.black);
        _overlayTexture.Apply();
        _overlayAlpha = 0;

        _buttonStyle = new GUIStyle();
        _buttonStyle.font = Resources.Load("LondrinaSolid-Regular") as Font;
        _buttonStyle.fontSize = 24;
        _buttonStyle.contentOffset = new Vector2(0, -6);
        _buttonStyle.alignment = TextAnchor.MiddleCenter;
        _buttonStyle.normal.textColor = new Color32(0, 0, 0, 153);
        _buttonStyle.normal.background = Resources.Load(Path.Combine("Menu", "Button")) as Texture2D;
        _buttonStyle.fixedWidth = 162;
        _buttonStyle.fixedHeight = 49;

        _closeButtonStyle = new GUIStyle();
        _closeButtonStyle.fixedWidth = 40;
        _closeButtonStyle.fixedHeight = 45;
        _closeButtonStyle.normal.background = Resources.Load("Close") as Texture2D;
        _closeButtonStyle.active.background = Resources.Load("Close") as Texture2D;
        _closeButtonStyle.hover.background = Resources.Load("Close") as Texture2D;
        
        // Centres the 320 by 568 reference area in unscaled screen pixels, using the screen size
        // at Awake. The scale in OnGUI pivots on the screen centre, so this area stays centred.
        referenceFrame = new Rect(
            (Screen.width - referenceWidth) / 2,
            (Screen.height - referenceHeight) / 2,
            referenceWidth, 
            referenceHeight);
        
        windowFrame = new Rect(0, 0, 305, 445);
        // The window starts with its centre one reference height lower, fully below the reference
        // area. It comes to rest with its centre 60 units below the reference centre, since GUI y
        // grows downward.
        windowStartCenter = new Vector2(referenceFrame.center.x, referenceFrame.center.y + referenceFrame.height);
        windowEndCenter = new Vector2(referenceFrame.center.x, referenceFrame.center.y + 60);
        
        _screenFrame = new Rect(0, 0, Screen.width, Screen.height);
    }

    void Update()
    {
        UpdateWindowAnimation();
        

        if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
        {
            if (IsVisible && HasBackButton && !BackButtonHandled) BackTapped();
            BackButtonHandled = false;
        }
    }

    private void BackTapped()
    {
        IsVisible = false;
        if (BackButtonTapped != null)
        {
            BackButtonTapped();
        }
    }

    void UpdateWindowAnimation()
    {
        if (_isAnimating)
        {
            // With the default 0.35 s, progress grows by deltaTime / 0.35, about 0.048 per frame
            // at 60 fps, so a slide takes about 21 frames.
            progress += 1.0f / windowAnimationDuration * Time.deltaTime;

            Vector2 start = _isReversing ? windowEndCenter : windowStartCenter;
            Vector2 end = _isReversing ? windowStartCenter : windowEndCenter;

            windowFrame.center = Vector2.Lerp(start, end, progress);

            float overlayProgress = _isReversing ? 1 - progress : progress;

            _overlayAlpha = overlayProgress * 0.5f;

            // Vector2.Lerp clamps progress to 1, so the last frame lands exactly on the target.
            // Progress then resets to 0 for the next slide.
            if (progress >= 1.0f)
            {
                progress = 0f;
                _isAnimating = false;
            }
        }
    }

    void OnGUI()
    {
        if (IsVisible || _isAnimating)
        {
            GUI.depth = 1;

            Color c = GUI.color;

            GUI.color = new Color(1, 1, 1, _overlayAlpha);

            GUI.DrawTexture(_screenFrame, _overlayTexture);

            GUI.color = c;

            Matrix4x4 originalMatrix = GUI.matrix;

            // The smaller ratio lets the whole reference area fit: a 768 by 1024 screen gives
            // min(2.4, 1.80) = 1.80.
            float screenRefRatio = Mathf.Min(Screen.width / referenceWidth, Screen.height / referenceHeight);
            GUIUtility.ScaleAroundPivot(new Vector2(screenRefRatio, screenRefRatio), new Vector2(Screen.width / 2, Screen.height / 2));

            GUI.DrawTexture(windowFrame, _windowTexture);
            GUI.Window(0, windowFrame, DrawWindow, string.Empty, _windowStyle);

            if (HasBackButton && GUI.Button(new Rect(windowFrame.x, windowFrame.y - 45, 50, 50), new GUIContent(string.Empty), _closeButtonStyle))
            {
                BackTapped();
            }

            GUI.matrix = originalMatrix;
        }
    }

    /// <summary>
    /// Called by GUI.Window on every GUI pass, with GUILayout positions relative to windowFrame;
    /// subclasses lay out their contents and handle their buttons here.
    /// </summary>
    public abstract void DrawWindow(int windowID);

    public class MenuButton
    {
        public string Title;
        public Action OnTapped;
        public bool IsRetry;
    }

}
