/*
 * Abstract base for a small pop-up window drawn with Unity's immediate-mode GUI. Awake builds the
 * styles and textures and lays out every frame around a reference frame. While IsVisible is true,
 * OnGUI darkens the screen, scales to fit the reference size, and draws the panel, the subclass's
 * DrawWindow contents and a forward button that calls NextTapped.
 */
using UnityEngine;
using System;

public abstract class SmallHelpWindow : MonoBehaviour {
	#region Public Variables

	public bool IsVisible { get; set; }

	public Texture2D _overlayTexture;

	public float _overlayAlpha;

	public Texture2D _backgroundTexture;

	public float referenceWidth = 320.0f;

    public float referenceHeight = 568.0f;

	public Rect _referenceFrame;

	public Action BackButtonTapped { get; set; }
	
	#endregion

	#region Private Variables

	private Rect _windowFrame;

	private Rect _panelFrame;

	private Rect _screenFrame;

	private Texture2D _windowTexture;

	private GUIStyle _windowStyle;

	private GUIStyle _nextButtonStyle;
	
	#endregion

	#region UE Override Methods

	private void Awake() {
		//Load the window background.
		this._windowStyle = new GUIStyle();
		this._windowTexture = Resources.Load("HorizontalPanel") as Texture2D;
		this._overlayTexture = new Texture2D(1, 1);
		// A half-transparent black 1x1 texture; DrawTexture stretches it over the whole screen.
		this._overlayTexture.SetPixel(0, 0, new Color(0.0f, 0.0f, 0.0f, 0.5f));
		this._overlayTexture.Apply();
		this._overlayAlpha = 0.0f;

		this._nextButtonStyle = new GUIStyle();
		this._nextButtonStyle.fixedWidth = 40;
		this._nextButtonStyle.fixedHeight = 45;
		this._nextButtonStyle.normal.background = Resources.Load("Forward") as Texture2D;
		this._nextButtonStyle.active.background = Resources.Load("Forward") as Texture2D;
		this._nextButtonStyle.hover.background = Resources.Load("Forward") as Texture2D;

		// Centered horizontally but at a quarter of the spare height, so it sits high; on a
		// 640x1136 screen this gives x 160, y 142.
		this._referenceFrame = new Rect((Screen.width - referenceWidth) / 2, (Screen.height - referenceHeight) / 4, referenceWidth, referenceHeight);
        this._screenFrame = new Rect(0.0f, 0.0f, Screen.width, Screen.height);

		this._windowFrame = new Rect(0.0f, 0.0f, 320.0f, 145.0f);
        this._windowFrame.center = new Vector2(this._referenceFrame.center.x, this._referenceFrame.center.y);

		// The panel is as wide as the screen and as tall as the window, centered on the same
		// point.
		this._panelFrame = new Rect(0.0f, 0.0f, Screen.width, this._windowFrame.height);
		this._panelFrame.center = new Vector2(this._referenceFrame.center.x, this._referenceFrame.center.y);
	}

	private void OnGUI() {
    if(IsVisible) {
      GUI.depth = 1;

      GUI.DrawTexture(_screenFrame, this._overlayTexture);

        Matrix4x4 svMat = GUI.matrix;
        // The smaller ratio keeps the reference area inside both dimensions; 1080x1920 gives
        // min(3.375, 3.38) = 3.375.
        float rt = Mathf.Min(Screen.width/referenceWidth, Screen.height/referenceHeight);
        GUIUtility.ScaleAroundPivot (new Vector2(rt, rt), new Vector2(Screen.width/2, Screen.height/2)); 

      GUI.DrawTexture(_panelFrame, this._windowTexture);
      GUI.Window(0, this._windowFrame, this.DrawWindow, string.Empty, this._windowStyle);
      // Right-aligned with the window, because its x subtracts the button's fixed width of 40, and
      // placed just below the panel's bottom edge.
      if (GUI.Button(new Rect(this._windowFrame.x + this._windowFrame.width - 40, this._panelFrame.y + this._panelFrame.height, this._nextButtonStyle.fixedWidth, this._nextButtonStyle.fixedHeight), new GUIContent(""), this._nextButtonStyle)) {
        this.NextTapped();
      }

        // Restores the saved matrix so GUI drawn later is not scaled.
        GUI.matrix = svMat;
    }
	}
	
	#endregion

  public abstract void DrawWindow(int windowID);
  public abstract void NextTapped();
}
