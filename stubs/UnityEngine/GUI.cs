// Stand-in of the Unity engine's immediate-mode GUI. Nothing is rendered: each frame keeps what its
// OnGUI calls drew, numbers the buttons in call order, and a button the host tapped returns true.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>One thing an OnGUI call drew: a label, box, texture or button (Button above 0).</summary>
	public class GUIDrawing
	{
		public string Kind;
		public string Text;
		public Texture Image;
		public Rect Rect;
		public int Button;
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;

		internal GUIStyleState Copy()
		{
			return (GUIStyleState)MemberwiseClone();
		}
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public Font font;
		public int fontSize;
		public float fixedWidth;
		public float fixedHeight;
		public Vector2 contentOffset;
		public TextAnchor alignment;
		public TextClipping clipping;
		public bool wordWrap;
		public RectOffset overflow;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			normal = other.normal.Copy();
			active = other.active.Copy();
			hover = other.hover.Copy();
			font = other.font;
			fontSize = other.fontSize;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			contentOffset = other.contentOffset;
			alignment = other.alignment;
			clipping = other.clipping;
			wordWrap = other.wordWrap;
			overflow = other.overflow;
		}

		/// <summary>Half the font size a character wide, the font size high.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			// Unity measures the font's glyphs; here font size 20 and "Menu" give 40 by 20.
			return new Vector2(fontSize * 0.5f * (content.text ?? string.Empty).Length, fontSize);
		}
	}

	public class GUIContent
	{
		public string text;
		public Texture image;

		public GUIContent(string text) : this(text, null)
		{
		}

		public GUIContent(Texture image) : this(string.Empty, image)
		{
		}

		public GUIContent(string text, Texture image)
		{
			this.text = text;
			this.image = image;
		}
	}

	public class GUISkin
	{
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
	}

	public sealed class GUILayoutOption
	{
		internal float Width = -1;
		internal float Height = -1;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		internal static List<GUIDrawing> Drawn = new List<GUIDrawing>();
		internal static int Tap;
		private static int _buttons;

		public static GUISkin skin = new GUISkin();
		/// <summary>
		/// Kept but never read here: drawing ignores depth, color and matrix, which in Unity order,
		/// tint and transform the GUI.
		/// </summary>
		public static int depth;
		public static Color color = Color.white;
		public static Matrix4x4 matrix;

		internal static void BeginFrame()
		{
			Drawn = new List<GUIDrawing>();
			_buttons = 0;
			GUILayoutUtility.Next = 0;
		}

		internal static bool Draw(string kind, Rect rect, GUIContent content, Texture image)
		{
			GUIDrawing drawing = new GUIDrawing { Kind = kind, Text = content.text, Image = content.image ?? image, Rect = rect };
			if (kind == "button")
			{
				drawing.Button = ++_buttons;
			}
			Drawn.Add(drawing);
			return drawing.Button > 0 && drawing.Button == Tap;
		}

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			Draw("label", position, content, null);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Draw("texture", position, new GUIContent(image), null);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Button(position, new GUIContent(text), style);
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			return Draw("button", position, content, style.normal.background);
		}

		/// <summary>Calls the window's function at once.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			func(id);
			return clientRect;
		}
	}

	public static class GUIUtility
	{
		/// <summary>
		/// Empty, so GUI.matrix stays as it is; in Unity this scales later GUI drawing around the
		/// pivot.
		/// </summary>
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
		}
	}

	public static class GUILayoutUtility
	{
		internal static float Next;
		private static Rect _last;

		/// <summary>Hands out distinct rects in call order, sized by the options, else the style.</summary>
		public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			Vector2 size = style.CalcSize(content);
			float width = style.fixedWidth > 0 ? style.fixedWidth : size.x;
			float height = style.fixedHeight > 0 ? style.fixedHeight : size.y;
			foreach (GUILayoutOption option in options)
			{
				width = option.Width >= 0 ? option.Width : width;
				height = option.Height >= 0 ? option.Height : height;
			}
			_last = new Rect(0, Next, width, height);
			// Rects stack at x 0 with a one-pixel gap, so heights 20 then 30 start at y 0 and 21,
			// and the next at 52.
			Next += height + 1;
			return _last;
		}

		public static Rect GetLastRect()
		{
			return _last;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption { Width = width };
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption { Height = height };
		}

		public static void Space(float pixels)
		{
		}

		public static void FlexibleSpace()
		{
		}

		/// <summary>
		/// Empty, as are Space, FlexibleSpace and the other groups, so no rows are built and
		/// GetRect keeps one column, unlike Unity.
		/// </summary>
		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
		}

		public static void EndVertical()
		{
		}

		public static void Label(Texture image, params GUILayoutOption[] options)
		{
			GUIContent content = new GUIContent(image);
			GUI.Label(GUILayoutUtility.GetRect(content, GUI.skin.label, options), content, GUI.skin.label);
		}

		public static void Box(string text, GUIStyle style)
		{
			GUIContent content = new GUIContent(text);
			GUI.Draw("box", GUILayoutUtility.GetRect(content, style), content, null);
		}

		public static bool Button(string text, GUIStyle style)
		{
			return Button(new GUIContent(text), style);
		}

		public static bool Button(GUIContent content, GUIStyle style)
		{
			return GUI.Button(GUILayoutUtility.GetRect(content, style), content, style);
		}
	}
}
