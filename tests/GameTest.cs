using System;
using System.IO;
using System.Linq;
using Facebook;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the example does: a fresh engine, the sample Graph file, a GameController on a
/// GameObject, frames and taps. What Debug.Log says is kept in Log.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Log = new StringWriter();
	private readonly TextWriter _console = Console.Out;
	protected GameObject Game;

	protected GameTest()
	{
		Directory.SetCurrentDirectory(AppContext.BaseDirectory);
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		FB.Logout();
		GraphServer.Entries.Clear();
		GraphServer.Load("stubs/Facebook/graph.json");
		Unibiller.onBillerReady = null;
		Unibiller.onPurchaseComplete = null;
		Application.platform = RuntimePlatform.Android;
		Screen.width = 640;
		Screen.height = 1136;
		Console.SetOut(Log);
	}

	public void Dispose()
	{
		Console.SetOut(_console);
	}

	protected void Start(bool seenHelp = true)
	{
		new PlayerPreferences().SetHasSeenHelp(seenHelp);
		Game = new GameObject("Game");
		Game.AddComponent<GameController>();
		Frames(1);
	}

	protected void StartLoggedIn()
	{
		Start();
		Tap("Log In");
		Frames(5);
	}

	protected static void Frames(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * 60); i++)
		{
			EngineHost.Frame(1f / 60);
		}
	}

	protected static System.Collections.Generic.List<string> Shown
	{
		get { return Program.Screen(); }
	}

	/// <summary>Taps the button shown with this text, then runs a second.</summary>
	protected static void Tap(string text)
	{
		string line = Shown.First(l => l.EndsWith("] " + text));
		EngineHost.Tap(int.Parse(line.Substring(1, line.IndexOf(']') - 1)));
		Frames(1);
	}
}
