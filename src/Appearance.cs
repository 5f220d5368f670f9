/*
 * Keeps the game's shared immediate-mode GUI look: screen-derived sizes, the GUIStyles that menus
 * and the HUD draw with, and helpers that turn the screen into layout rectangles. Update watches
 * the screen size. On a change it recomputes button and padding sizes from the back and
 * changecolour textures, nulls the size-dependent styles and raises a changed flag. OnGUI then
 * rebuilds whichever styles it finds null, so styles are created lazily on the first GUI pass and
 * again after a resize. Unity runs Update before OnGUI within a frame, so the sizes exist before
 * the styles that read them. The scaling helpers map coordinates from a 320 by 568 layout onto the
 * real screen.
 */
using System;
using System.IO;
using UnityEngine;
public class Appearance : MonoBehaviour
{
	private bool _screenDimensionsChanged;
	/// <summary>
	/// Loaded on the first OnGUI pass and shared by most text styles; TabletButtonStyle loads the
	/// same resource itself instead of reading this field.
	/// </summary>
	private Font Font;
	/// <summary>
	/// Supplies the background texture for TransparentWindowStyle when OnGUI builds it.
	/// </summary>
	private readonly TextureBuilder _textureBuilder = new TextureBuilder();
	public GUIStyle SolidWindowStyle
	{
		get;
		private set;
	}
	public GUIStyle TransparentWindowStyle
	{
		get;
		private set;
	}
	public GUIStyle TabletButtonStyle
	{
		get;
		private set;
	}
	public GUIStyle StoneButtonStyle
	{
		get;
		private set;
	}
	public GUIStyle BackButtonStyle
	{
		get;
		private set;
	}
	public GUIStyle BuffsButtonStyle
	{
		get;
		private set;
	}
	public GUIStyle DifficultyButtonStyle
	{
		get;
		private set;
	}
	public GUIStyle DifficultyLockedButtonStyle
	{
		get;
		private set;
	}
	public GUIStyle WonLevelButtonStyle
	{
		get;
		private set;
	}
	public GUIStyle CurrentLevelButtonStyle
	{
		get;
		private set;
	}
	public GUIStyle LockedLevelButtonStyle
	{
		get;
		private set;
	}
	public GUIStyle LockButtonStyle
	{
		get;
		private set;
	}
	public GUIStyle HelpTextStyle
	{
		get;
		private set;
	}
	public GUIStyle BuffCountTextStyle
	{
		get;
		private set;
	}
	public GUIStyle CompletedLevelsTextStyle
	{
		get;
		private set;
	}
	public GUIStyle ScoreTextStyle
	{
		get;
		private set;
	}
	public GUIStyle RedTextStyle
	{
		get;
		private set;
	}
	public GUIStyle SmallWhiteTextStyle
	{
		get;
		private set;
	}
	public GUIStyle PauseButtonStyle
	{
		get;
		private set;
	}
	/// <summary>
	/// Height left for the grid after one row of buff buttons and one padding: on a 640x1136 screen
	/// with 140-pixel buff buttons and padding 16, 1136 - 140 - 16 = 980.
	/// </summary>
	public float GridHeight
	{
		get
		{
			return this.ScreenHeight - this.BuffButtonHeight - this.Padding;
		}
	}
	public int ScreenWidth
	{
		get;
		private set;
	}
	public int ScreenHeight
	{
		get;
		private set;
	}
	public int NavigationButtonWidth
	{
		get;
		private set;
	}
	public int NavigationButtonHeight
	{
		get;
		private set;
	}
	public int BuffButtonWidth
	{
		get;
		private set;
	}
	public int BuffButtonHeight
	{
		get;
		private set;
	}
	public Texture2D MenuBackground
	{
		get;
		private set;
	}
	public int Padding
	{
		get;
		private set;
	}
	public int ScoreHeight
	{
		get;
		private set;
	}
	/// <summary>
	/// Set to 4 on each size change; it is not derived from the screen.
	/// </summary>
	public int NumberOfButtonsPerRow
	{
		get;
		private set;
	}
	/// <summary>
	/// True once OnGUI has built TransparentWindowStyle, the last style it creates, so the styles
	/// from that first pass exist. Update never clears TransparentWindowStyle, so after a resize
	/// this stays true while the cleared styles wait for the next OnGUI pass.
	/// </summary>
	public bool Initialised
	{
		get
		{
			return this.TransparentWindowStyle != null;
		}
	}
	private void Start()
	{
		// Start runs before the first Update and OnGUI, so SolidWindowStyle finds this texture
		// when OnGUI first builds it.
		this.MenuBackground = (Resources.Load("MenuBase") as Texture2D);
	}
	private void Update()
	{
		// ScreenWidth and ScreenHeight start at 0, so the first Update takes this branch and sets
		// the sizes before OnGUI reads them.
		if (Screen.width != this.ScreenWidth || Screen.height != this.ScreenHeight)
		{
			this.ScreenWidth = Screen.width;
			this.ScreenHeight = Screen.height;
			this.NumberOfButtonsPerRow = 4;
			Texture2D backTexture = Resources.Load("back") as Texture2D;
			// Navigation buttons take a fifth of the width and keep the back texture's aspect
			// ratio: a 640-wide screen with a 100x80 texture gives width 128 and height 128*80/100
			// = 102.
			this.NavigationButtonWidth = this.ScreenWidth / 5;
			this.NavigationButtonHeight = this.NavigationButtonWidth * backTexture.height / backTexture.width;
			// Caps tall buttons on short screens by cutting them to 65%: on a 600-high screen the
			// limit is 75, so a height of 102 becomes (int)(102*0.65) = 66.
			if (this.NavigationButtonHeight > this.ScreenHeight / 8)
			{
				this.NavigationButtonHeight = (int)(this.NavigationButtonHeight * 0.65f);
			}
			Texture2D changeColourTexture = Resources.Load("changecolour") as Texture2D;
			// Buff buttons are 90% of the navigation width and keep the changecolour texture's
			// aspect ratio; 128 gives (int)115.2 = 115.
			this.BuffButtonWidth = (int)(this.NavigationButtonWidth * 0.9f);
			this.BuffButtonHeight = this.BuffButtonWidth * changeColourTexture.height / changeColourTexture.width;
			// One fortieth of the width, e.g. 640 / 40 = 16.
			this.Padding = this.ScreenWidth / 40;
			// OnGUI rebuilds these styles on its next pass with the new sizes. Styles not cleared
			// here, such as BuffCountTextStyle, LockButtonStyle and the text styles, keep the
			// sizes they were first built with.
			this.BackButtonStyle = null;
			this.BuffsButtonStyle = null;
			this.DifficultyButtonStyle = null;
			this.DifficultyLockedButtonStyle = null;
			this.TabletButtonStyle = null;
			this.ScoreTextStyle = null;
			this.WonLevelButtonStyle = null;
			this.CurrentLevelButtonStyle = null;
			this.LockedLevelButtonStyle = null;
			this.StoneButtonStyle = null;
			// Stays set until a caller clears it with ClearScreenDimensionChangedFlag.
			this._screenDimensionsChanged = true;
		}
	}
	private void OnGUI()
	{
		// Loaded first because most of the styles built below copy this.Font.
		if (this.Font == null)
		{
			this.Font = (Font)Resources.Load("LondrinaSolid-Regular");
		}
		if (this.LockButtonStyle == null)
		{
			// Starts from the skin's button, then replaces the background of all three states so
			// the skin's own art is not drawn.
			this.LockButtonStyle = new GUIStyle(GUI.skin.button);
			this.LockButtonStyle.fixedWidth = this.ScaledWidth(43f);
			this.LockButtonStyle.fixedHeight = this.ScaledHeight(60f);
			this.LockButtonStyle.normal.background = (Resources.Load("LockIcon") as Texture2D);
			this.LockButtonStyle.active.background = (Resources.Load("LockIcon") as Texture2D);
			this.LockButtonStyle.hover.background = (Resources.Load("LockIcon") as Texture2D);
		}
		if (this.BuffCountTextStyle == null)
		{
			this.BuffCountTextStyle = new GUIStyle();
			this.BuffCountTextStyle.font = this.Font;
			this.BuffCountTextStyle.normal.textColor = Color.white;
			this.BuffCountTextStyle.active.textColor = Color.white;
			this.BuffCountTextStyle.hover.textColor = Color.white;
			// Sized from the shorter screen side with integer division: 640x1136 gives 640 / 15 =
			// 42.
			this.BuffCountTextStyle.fontSize = Math.Min(this.ScreenWidth, this.ScreenHeight) / 15;
		}
		if (this.TabletButtonStyle == null)
		{
			this.TabletButtonStyle = new GUIStyle();
			this.TabletButtonStyle.font = (Resources.Load("LondrinaSolid-Regular") as Font);
			// Scaled from the 320-wide layout: on a 640-wide screen, 24 becomes 48.
			this.TabletButtonStyle.fontSize = this.ScaledFontSize(24);
			this.TabletButtonStyle.contentOffset = new Vector2(0f, -6f);
			this.TabletButtonStyle.alignment = TextAnchor.MiddleCenter;
			this.TabletButtonStyle.normal.textColor = new Color32(0, 0, 0, 153);
			this.TabletButtonStyle.normal.background = (Resources.Load(Path.Combine("Menu", "Button")) as Texture2D);
			this.TabletButtonStyle.fixedWidth = this.ScaledWidth(129f);
			this.TabletButtonStyle.fixedHeight = this.ScaledHeight(49f);
		}
		if (this.BackButtonStyle == null)
		{
			this.BackButtonStyle = new GUIStyle(GUI.skin.button);
			this.BackButtonStyle.fixedWidth = this.ScaledWidth(45f);
			this.BackButtonStyle.fixedHeight = this.ScaledHeight(50f);
			this.BackButtonStyle.wordWrap = true;
			this.BackButtonStyle.normal.background = (Resources.Load("back") as Texture2D);
			this.BackButtonStyle.active.background = (Resources.Load("back") as Texture2D);
			this.BackButtonStyle.hover.background = (Resources.Load("back") as Texture2D);
		}
		if (this.StoneButtonStyle == null)
		{
			this.StoneButtonStyle = new GUIStyle(GUI.skin.button);
			this.StoneButtonStyle.font = this.Font;
			this.StoneButtonStyle.fixedWidth = this.ScaledWidth(64f);
			this.StoneButtonStyle.fixedHeight = this.ScaledHeight(50f);
			this.StoneButtonStyle.normal.textColor = new Color32(0, 0, 0, 153);
			this.StoneButtonStyle.active.textColor = Color.white;
			this.StoneButtonStyle.hover.textColor = Color.white;
			// The offset is scaled by height, so the text shifts up by the same share of the
			// screen on any device.
			this.StoneButtonStyle.contentOffset = new Vector2(0f, this.ScaledHeight(-5f));
			this.StoneButtonStyle.fontSize = this.ScaledFontSize(22);
			this.StoneButtonStyle.normal.background = (Resources.Load("Button") as Texture2D);
			this.StoneButtonStyle.active.background = (Resources.Load("Button") as Texture2D);
			this.StoneButtonStyle.hover.background = (Resources.Load("Button") as Texture2D);
		}
		if (this.BuffsButtonStyle == null)
		{
			this.BuffsButtonStyle = new GUIStyle();
			this.BuffsButtonStyle.font = this.Font;
			// Reads the buff button size computed in Update, which is why Update clears this style
			// on a resize.
			this.BuffsButtonStyle.fixedWidth = this.BuffButtonWidth;
			this.BuffsButtonStyle.fixedHeight = this.BuffButtonHeight;
			this.BuffsButtonStyle.fontSize = Math.Min(this.ScreenWidth, this.ScreenHeight) / 20;
			this.BuffsButtonStyle.wordWrap = true;
			this.BuffsButtonStyle.alignment = TextAnchor.MiddleCenter;
			this.BuffsButtonStyle.normal.textColor = Color.white;
			this.BuffsButtonStyle.active.textColor = Color.white;
			this.BuffsButtonStyle.hover.textColor = Color.white;
		}
		if (this.DifficultyButtonStyle == null)
		{
			this.DifficultyButtonStyle = new GUIStyle();
			this.DifficultyButtonStyle.font = this.Font;
			this.DifficultyButtonStyle.normal.textColor = Color.white;
			this.DifficultyButtonStyle.active.textColor = Color.white;
			this.DifficultyButtonStyle.hover.textColor = Color.white;
			this.DifficultyButtonStyle.fontSize = Math.Min(this.ScreenWidth, this.ScreenHeight) / 8;
			this.DifficultyButtonStyle.alignment = TextAnchor.MiddleCenter;
			// Spans the full width and a sixth of the height; the font is an eighth of the shorter
			// side.
			this.DifficultyButtonStyle.fixedWidth = this.ScreenWidth;
			this.DifficultyButtonStyle.fixedHeight = this.ScreenHeight / 6;
		}
		if (this.DifficultyLockedButtonStyle == null)
		{
			// Copies DifficultyButtonStyle, so it must be built after that style. Update clears
			// both together, which keeps the copy in step after a resize.
			this.DifficultyLockedButtonStyle = new GUIStyle(this.DifficultyButtonStyle);
			Color textColor = new Color32(0, 0, 0, 153);
			this.DifficultyLockedButtonStyle.normal.textColor = textColor;
			this.DifficultyLockedButtonStyle.active.textColor = textColor;
			this.DifficultyLockedButtonStyle.hover.textColor = textColor;
		}
		// This block also builds CurrentLevelButtonStyle and LockedLevelButtonStyle, so those two
		// are recreated only when WonLevelButtonStyle is null; Update clears all three together.
		// Their 34-pixel size, 22-point font and 10-pixel overflow are fixed and not scaled with
		// the screen.
		if (this.WonLevelButtonStyle == null)
		{
			Color32 textColor = new Color32(0, 0, 0, 191);
			this.WonLevelButtonStyle = new GUIStyle(GUI.skin.label);
			this.WonLevelButtonStyle.normal.textColor = textColor;
			this.WonLevelButtonStyle.active.textColor = textColor;
			this.WonLevelButtonStyle.hover.textColor = textColor;
			this.WonLevelButtonStyle.fontSize = 22;
			this.WonLevelButtonStyle.alignment = TextAnchor.MiddleCenter;
			this.WonLevelButtonStyle.font = this.Font;
			this.WonLevelButtonStyle.normal.background = (Resources.Load("LevelComplete") as Texture2D);
			this.WonLevelButtonStyle.active.background = (Resources.Load("LevelComplete") as Texture2D);
			this.WonLevelButtonStyle.hover.background = (Resources.Load("LevelComplete") as Texture2D);
			this.WonLevelButtonStyle.fixedWidth = 34f;
			this.WonLevelButtonStyle.fixedHeight = 34f;
			this.WonLevelButtonStyle.overflow = new RectOffset(10, 10, 10, 10);
			this.CurrentLevelButtonStyle = new GUIStyle(GUI.skin.label);
			this.CurrentLevelButtonStyle.normal.background = (Resources.Load("LevelCurrent") as Texture2D);
			this.CurrentLevelButtonStyle.active.background = (Resources.Load("LevelCurrent") as Texture2D);
			this.CurrentLevelButtonStyle.hover.background = (Resources.Load("LevelCurrent") as Texture2D);
			this.CurrentLevelButtonStyle.font = this.Font;
			this.CurrentLevelButtonStyle.fontSize = 22;
			this.CurrentLevelButtonStyle.alignment = TextAnchor.MiddleCenter;
			this.CurrentLevelButtonStyle.normal.textColor = Color.white;
			this.CurrentLevelButtonStyle.active.textColor = Color.white;
			this.CurrentLevelButtonStyle.hover.textColor = Color.white;
			this.CurrentLevelButtonStyle.fixedWidth = 34f;
			this.CurrentLevelButtonStyle.fixedHeight = 34f;
			this.CurrentLevelButtonStyle.overflow = new RectOffset(10, 10, 10, 10);
			this.LockedLevelButtonStyle = new GUIStyle(GUI.skin.label);
			this.LockedLevelButtonStyle.normal.background = (Resources.Load("LevelMarker") as Texture2D);
			this.LockedLevelButtonStyle.active.background = (Resources.Load("LevelMarker") as Texture2D);
			this.LockedLevelButtonStyle.hover.background = (Resources.Load("LevelMarker") as Texture2D);
			this.LockedLevelButtonStyle.font = this.Font;
			this.LockedLevelButtonStyle.fontSize = 22;
			this.LockedLevelButtonStyle.alignment = TextAnchor.MiddleCenter;
			this.LockedLevelButtonStyle.normal.textColor = new Color32(255, 255, 255, 127);
			this.LockedLevelButtonStyle.active.textColor = new Color32(255, 255, 255, 127);
			this.LockedLevelButtonStyle.hover.textColor = new Color32(255, 255, 255, 127);
			this.LockedLevelButtonStyle.fixedWidth = 34f;
			this.LockedLevelButtonStyle.fixedHeight = 34f;
			this.LockedLevelButtonStyle.overflow = new RectOffset(10, 10, 10, 10);
		}
		if (this.ScoreTextStyle == null)
		{
			this.ScoreTextStyle = new GUIStyle();
			this.ScoreTextStyle.font = this.Font;
			this.ScoreTextStyle.fontSize = Math.Min(this.ScreenWidth, this.ScreenHeight) / 8;
			this.ScoreTextStyle.normal.textColor = Color.white;
			this.ScoreTextStyle.alignment = TextAnchor.MiddleCenter;
			// ScoreHeight is the rendered height of "100" in the score font. The pause button is a
			// square of 70% of it and is built only here, together with ScoreTextStyle.
			this.ScoreHeight = (int)this.ScoreTextStyle.CalcSize(new GUIContent("100")).y;
			this.PauseButtonStyle = new GUIStyle();
			this.PauseButtonStyle.fixedWidth = this.ScoreHeight * 0.7f;
			this.PauseButtonStyle.fixedHeight = this.ScoreHeight * 0.7f;
		}
		if (this.CompletedLevelsTextStyle == null)
		{
			this.CompletedLevelsTextStyle = new GUIStyle();
			this.CompletedLevelsTextStyle.font = this.Font;
			this.CompletedLevelsTextStyle.fontSize = this.ScaledFontSize(20);
			this.CompletedLevelsTextStyle.normal.textColor = Color.white;
			this.CompletedLevelsTextStyle.alignment = TextAnchor.MiddleCenter;
			this.CompletedLevelsTextStyle.wordWrap = true;
		}
		if (this.HelpTextStyle == null)
		{
			this.HelpTextStyle = new GUIStyle();
			this.HelpTextStyle.font = this.Font;
			this.HelpTextStyle.fontSize = this.ScaledFontSize(18);
			this.HelpTextStyle.normal.textColor = Color.white;
			this.HelpTextStyle.alignment = TextAnchor.MiddleCenter;
			this.HelpTextStyle.wordWrap = true;
		}
		if (this.SmallWhiteTextStyle == null)
		{
			this.SmallWhiteTextStyle = new GUIStyle();
			this.SmallWhiteTextStyle.font = this.Font;
			this.SmallWhiteTextStyle.fontSize = Math.Min(this.ScreenWidth, this.ScreenHeight) / 32;
			this.SmallWhiteTextStyle.normal.textColor = Color.white;
			this.SmallWhiteTextStyle.alignment = TextAnchor.MiddleCenter;
		}
		if (this.RedTextStyle == null)
		{
			this.RedTextStyle = new GUIStyle();
			this.RedTextStyle.font = this.Font;
			// Copies the font size of CompletedLevelsTextStyle, so it must be built after that
			// style.
			this.RedTextStyle.fontSize = this.CompletedLevelsTextStyle.fontSize;
			this.RedTextStyle.normal.textColor = Color.red;
			this.RedTextStyle.alignment = TextAnchor.MiddleCenter;
			this.RedTextStyle.wordWrap = true;
		}
		if (this.SolidWindowStyle == null)
		{
			this.SolidWindowStyle = new GUIStyle();
			this.SolidWindowStyle.normal.background = this.MenuBackground;
		}
		// Built last, and Initialised tests this style to tell that the first pass has finished.
		if (this.TransparentWindowStyle == null)
		{
			this.TransparentWindowStyle = new GUIStyle();
			this.TransparentWindowStyle.normal.background = this._textureBuilder.GetTransparentBackgroundTexture();
		}
	}
	/// <summary>
	/// Items are 80% of a buff button's width: 115 / 1.25 = 92.
	/// </summary>
	public float GetItemSize()
	{
		return this.BuffButtonWidth / 1.25f;
	}
	/// <summary>
	/// All readers share one flag, so a reader that clears it hides the change from any reader that
	/// has not looked yet.
	/// </summary>
	public bool HasScreenDimensionChanged()
	{
		return this._screenDimensionsChanged;
	}
	public void ClearScreenDimensionChangedFlag()
	{
		this._screenDimensionsChanged = false;
	}
	public Rect GetScreenRect()
	{
		return new Rect(0f, 0f, this.ScreenWidth, this.ScreenHeight);
	}
	public Rect GetMenuWindowRect()
	{
		Rect screenRect = this.GetScreenRect();
		screenRect.x = 0f;
		// Centres a block of four navigation buttons and five paddings vertically, and keeps the
		// full screen height. With height 1136, buttons 128 and padding 16: 568 - (512 + 80) / 2 =
		// 272.
		screenRect.y = this.ScreenHeight / 2 - (4 * this.NavigationButtonHeight + 5 * this.Padding) / 2;
		return screenRect;
	}
	public Rect GetThreeQuatersOfScreenRect()
	{
		// Centred with an eighth of the screen as margin on each side: 640x1136 gives (80, 142,
		// 480, 852).
		return new Rect(this.ScreenWidth / 8, this.ScreenHeight / 8, 3 * this.ScreenWidth / 4, 3 * this.ScreenHeight / 4);
	}
	public Rect GetThreeQuatersOfScreenWindowRect()
	{
		// A fixed 320x568 layout rectangle; on 640x1136 it becomes (52, 312, 532, 608).
		return this.ScaledRect(new Rect(26f, 156f, 266f, 304f));
	}
	public Rect GetSecondHalfOfScreenRect()
	{
		int quarterHeight = this.ScreenHeight / 4;
		// Starts one navigation button above the three-quarter line and is one quarter minus one
		// button tall: height 1136 and buttons 128 give q = 284, y = 852 - 128 = 724 and height
		// 156.
		return new Rect(0f, 3 * quarterHeight - this.NavigationButtonHeight, this.ScreenWidth, quarterHeight - this.NavigationButtonHeight);
	}
	public Rect GetMiddleFourSixthsOfScreenRect()
	{
		int sixthHeight = this.ScreenHeight / 6;
		// Skips the top sixth and takes the next four; integer division leaves any remainder at
		// the bottom, e.g. 1136 / 6 = 189 gives y 189 and height 756.
		return new Rect(0f, sixthHeight, this.ScreenWidth, 4 * sixthHeight);
	}
	public Rect GetTempleRect()
	{
		// Fixed fractions of the height: on a 1000-high screen the band runs from 203.125 to about
		// 629.56, so its height is about 426.4.
		float top = 0.203125f * this.ScreenHeight;
		float bottom = 0.6295573f * this.ScreenHeight;
		return new Rect(0f, top, this.ScreenWidth, bottom - top);
	}
	public Rect GetCloseButtonRect()
	{
		int size = this.ScreenWidth / 8;
		// A square an eighth of the width, ending at the three-quarter mark across: 640x1136 with
		// padding 16 gives size 80, x = 480 - 80 = 400 and y = 71 - 80 + 32 = 23.
		return new Rect(3 * this.ScreenWidth / 4 - size, this.ScreenHeight / 16 - size + this.Padding * 2, size, size);
	}
	public int ScaledFontSize(int fontSize)
	{
		// Like the helpers below, this reads Screen directly rather than the cached ScreenWidth,
		// and truncates: 20 on a 480-wide screen gives 30.
		return (int)(fontSize / 320f * Screen.width);
	}
	public Rect ScaledRect(Rect rect)
	{
		// x and width scale by the width ratio, y and height by the height ratio, so shapes
		// stretch when the screen's aspect differs from 320:568.
		float x = this.ScaledWidth(rect.x);
		float y = this.ScaledHeight(rect.y);
		float width = this.ScaledWidth(rect.width);
		float height = this.ScaledHeight(rect.height);
		return new Rect(x, y, width, height);
	}
	public float ScaledWidth(float width)
	{
		return width / 320f * Screen.width;
	}
	public float ScaledHeight(float height)
	{
		return height / 568f * Screen.height;
	}
}
