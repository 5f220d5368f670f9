// Stand-in of the Unity engine's assets and storage: textures with real pixels, fonts, sounds, the
// Resources folder, PlayerPrefs kept in memory, and WWW downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Facebook;
using StbImageSharp;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; } = string.Empty;
	}

	public abstract class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		private readonly Color[] _pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			_pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
			{
				_pixels[y * width + x] = color;
			}
		}

		/// <summary>Coordinates outside the texture are clamped to its edges.</summary>
		public Color GetPixel(int x, int y)
		{
			return _pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
		}

		/// <summary>
		/// Empty here because SetPixel already writes into the pixel array; in Unity, Apply uploads
		/// the changed pixels to the graphics card.
		/// </summary>
		public void Apply()
		{
		}

		/// <summary>Decodes a PNG; its first row is the texture's top, as in the engine.</summary>
		internal static Texture2D Decode(byte[] png, string name)
		{
			ImageResult image = ImageResult.FromMemory(png, ColorComponents.RedGreenBlueAlpha);
			Texture2D texture = new Texture2D(image.Width, image.Height) { name = name };
			for (int i = 0; i < image.Width * image.Height; i++)
			{
				byte[] d = image.Data;
				texture.SetPixel(i % image.Width, image.Height - 1 - i / image.Width, new Color32(d[4 * i], d[4 * i + 1], d[4 * i + 2], d[4 * i + 3]));
			}
			return texture;
		}
	}

	public class Font : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip)
		{
			// Only logs the clip's name, where Unity plays the sound.
			Debug.Log("sound: " + clip.name);
		}
	}

	/// <summary>Reads the game's Resources folder, copied next to the build output.</summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
		private static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>A missing resource gives null.</summary>
		public static Object Load(string path)
		{
			Object found;
			if (!_loaded.TryGetValue(path, out found))
			{
				string file = new[] { ".png", ".ttf", ".wav" }.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
				string name = Path.GetFileName(path);
				if (file == null)
				{
					found = null;
				}
				else if (file.EndsWith(".png"))
				{
					found = Texture2D.Decode(File.ReadAllBytes(file), name);
				}
				else
				{
					found = file.EndsWith(".ttf") ? new Font { name = name } : new AudioClip { name = name };
				}
				_loaded[path] = found;
			}
			return found;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Path.Combine(Folder, path);
			if (!Directory.Exists(folder))
			{
				return new T[0];
			}
			return Directory.GetFiles(folder).OrderBy(f => f).Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).OfType<T>().ToArray();
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>Every stored preference, for the host to list.</summary>
		public static readonly SortedDictionary<string, object> Entries = new SortedDictionary<string, object>();

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Entries.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Entries[key] = value;
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Entries.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Entries[key] = value;
		}

		/// <summary>
		/// Does nothing: preferences live only in memory and are gone when the process ends,
		/// whereas Unity writes them to disk.
		/// </summary>
		public static void Save()
		{
		}

		public static void DeleteAll()
		{
			Entries.Clear();
		}
	}

	/// <summary>
	/// Reads a local path or file:// URL, fetches http and https through HttpClient, and has the
	/// Facebook stand-in answer URLs on the Graph host.
	/// </summary>
	public class WWW
	{
		private static readonly HttpClient Client = new HttpClient();
		private readonly string _url;
		private readonly Task<byte[]> _download;
		private Texture2D _texture;

		public WWW(string url)
		{
			_url = url;
			try
			{
				if (url.StartsWith(GraphServer.Host))
				{
					_download = Task.FromResult(Encoding.UTF8.GetBytes(GraphServer.AnswerBatch(url)));
				}
				else if (url.StartsWith("http://") || url.StartsWith("https://"))
				{
					_download = Client.GetByteArrayAsync(url);
				}
				else
				{
					_download = Task.FromResult(File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url));
				}
			}
			catch (Exception e)
			{
				_download = Task.FromException<byte[]>(e);
			}
		}

		public bool isDone
		{
			get { return _download.IsCompleted; }
		}

		public string error
		{
			get { return _download.IsFaulted ? _download.Exception.InnerException.Message : null; }
		}

		public string text
		{
			get { return error == null ? Encoding.UTF8.GetString(_download.Result) : string.Empty; }
		}

		public Texture2D texture
		{
			get { return _texture ?? (_texture = Texture2D.Decode(_download.Result, Path.GetFileNameWithoutExtension(_url))); }
		}

		public static string EscapeURL(string s)
		{
			return System.Net.WebUtility.UrlEncode(s);
		}
	}
}
