// Stand-in of the Unity engine's value types, maths and platform (screen, platform, input), as the
// game's scripts use them. The host sets the screen size, the platform and the keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>t is clamped to 0..1.</summary>
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}
	}

	/// <summary>
	/// Empty here, while Unity's Vector3 has x, y and z.
	/// </summary>
	public struct Vector3
	{
	}

	public struct Matrix4x4
	{
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Vector2 center
		{
			get { return new Vector2(x + width / 2, y + height / 2); }
			set { x = value.x - width / 2; y = value.y - height / 2; }
		}
	}

	public class RectOffset
	{
		/// <summary>
		/// Ignores its arguments here, while Unity's RectOffset stores them.
		/// </summary>
		public RectOffset(int left, int right, int top, int bottom)
		{
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black
		{
			get { return new Color(0, 0, 0, 1); }
		}

		public static Color white
		{
			get { return new Color(1, 1, 1, 1); }
		}

		public static Color red
		{
			get { return new Color(1, 0, 0, 1); }
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public static class Mathf
	{
		public static float Min(float a, float b)
		{
			return Math.Min(a, b);
		}
	}

	public enum TextAnchor
	{
		MiddleLeft,
		MiddleCenter,
		LowerRight
	}

	public enum TextClipping
	{
		Clip
	}

	public enum KeyCode
	{
		Escape
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here so the host can set the screen size, while in Unity Screen.width and
		/// height are read-only.
		/// </summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
	}

	public static class Application
	{
		/// <summary>
		/// Settable here, while Unity's Application.platform is read-only.
		/// </summary>
		public static RuntimePlatform platform { get; set; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();

		/// <summary>True during the one frame after the host let the key go.</summary>
		public static bool GetKeyUp(KeyCode key)
		{
			return Up.Contains(key);
		}
	}
}
