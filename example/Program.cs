// The host's part: does what the engine does for the game. It loads a Graph file into the Facebook
// stand-in, starts the GameController on a GameObject and runs frames, one command a line:
// a number taps that button, "back" is the back key, "wait S" runs S seconds, "prefs" lists the
// player preferences. After each command it runs one second and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		GraphServer.Load(args[0]);
		Application.platform = RuntimePlatform.Android;
		new GameObject("Game").AddComponent<GameController>();
		Run(1);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ');
			int button;
			if (words[0] == "back")
			{
				EngineHost.KeyUp(KeyCode.Escape);
			}
			else if (words[0] == "wait")
			{
				Run(float.Parse(words[1]));
			}
			else if (words[0] == "prefs")
			{
				foreach (KeyValuePair<string, object> pref in PlayerPrefs.Entries)
				{
					Console.WriteLine(pref.Key + " = " + pref.Value);
				}
			}
			else if (int.TryParse(words[0], out button))
			{
				EngineHost.Tap(button);
			}
			Run(1);
		}
	}

	/// <summary>Runs frames, 60 a second, then prints the last frame's screen.</summary>
	public static void Run(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * 60); i++)
		{
			EngineHost.Frame(1f / 60);
		}
		Console.WriteLine("--- screen ---");
		foreach (string shown in Screen())
		{
			Console.WriteLine("  " + shown);
		}
	}

	/// <summary>
	/// Each text and texture drawn, once where a shadowed label draws it twice, and each button as
	/// [number] text; a button without text shows the label drawn on it, else its texture's name.
	/// </summary>
	public static List<string> Screen()
	{
		List<GUIDrawing> drawn = EngineHost.Drawn;
		List<string> shown = new List<string>();
		string last = null;
		foreach (GUIDrawing d in drawn)
		{
			string text = d.Text;
			if (string.IsNullOrEmpty(text) && d.Button > 0)
			{
				text = drawn.Where(l => l.Kind == "label" && l.Rect.Equals(d.Rect)).Select(l => l.Text).FirstOrDefault();
			}
			if (string.IsNullOrEmpty(text) && d.Image != null && (d.Image.name != string.Empty || d.Image.width > 1))
			{
				text = d.Image.name != string.Empty ? d.Image.name : string.Format("picture {0}x{1}", d.Image.width, d.Image.height);
			}
			if (string.IsNullOrEmpty(text) || text == last)
			{
				continue;
			}
			shown.Add(d.Button > 0 ? string.Format("[{0}] {1}", d.Button, text) : text);
			last = text;
		}
		return shown;
	}
}
