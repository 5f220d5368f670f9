// Stand-in of the Unity engine: game objects, components, frames and coroutines, enough for the
// game's scripts to run. The host (the example or a test) drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject : Object
	{
		private readonly List<Component> _components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
		}

		/// <summary>Creates the component and calls its Awake at once, as the engine does.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			_components.Add(component);
			EngineHost.Add(component);
			EngineHost.Call(component, "Awake");
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			return _components.OfType<T>().FirstOrDefault();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool Started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(routine);
		}
	}

	public sealed class Coroutine
	{
		internal IEnumerator Routine;
		internal object Wait;
		internal int Frame;
		internal double Since;
		internal bool Done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// The host's side of the engine: runs frames, taps buttons and presses keys. Not part of the
	/// engine's own surface.
	/// </summary>
	public static class EngineHost
	{
		private static readonly List<Component> _components = new List<Component>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		private static double _clock;
		private static int _frame;

		/// <summary>What the last frame's OnGUI calls drew, in order.</summary>
		public static List<GUIDrawing> Drawn
		{
			get { return GUI.Drawn; }
		}

		/// <summary>The button with this number returns true in the next frame.</summary>
		public static void Tap(int button)
		{
			GUI.Tap = button;
		}

		/// <summary>The key is up for the next frame only.</summary>
		public static void KeyUp(KeyCode key)
		{
			Input.Up.Add(key);
		}

		public static void Frame(float deltaTime)
		{
			_frame++;
			_clock += deltaTime;
			Time.deltaTime = deltaTime;
			Time.time = (float)_clock;
			for (int i = 0; i < _components.Count; i++)
			{
				Call(_components[i], null);
			}
			for (int i = 0; i < _components.Count; i++)
			{
				Call(_components[i], "Update");
			}
			foreach (Coroutine coroutine in _coroutines.ToList())
			{
				if (IsReady(coroutine))
				{
					Step(coroutine);
				}
			}
			_coroutines.RemoveAll(c => c.Done);
			GUI.BeginFrame();
			for (int i = 0; i < _components.Count; i++)
			{
				Call(_components[i], "OnGUI");
			}
			GUI.Tap = 0;
			Input.Up.Clear();
		}

		/// <summary>Forgets every component, coroutine and drawing, and sets the clock back.</summary>
		public static void Reset()
		{
			_components.Clear();
			_coroutines.Clear();
			GUI.BeginFrame();
			GUI.Tap = 0;
			Input.Up.Clear();
			_clock = 0;
			_frame = 0;
			Time.time = 0;
		}

		internal static void Add(Component component)
		{
			_components.Add(component);
		}

		/// <summary>
		/// Calls the named method, found by name as the engine does (private ones and those of base
		/// classes too), after Start if the component has not started yet.
		/// </summary>
		internal static void Call(Component component, string method)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && !behaviour.Started && method != "Awake")
			{
				behaviour.Started = true;
				Call(component, "Start");
			}
			MethodInfo found = method == null ? null : Find(component.GetType(), method);
			if (found == null)
			{
				return;
			}
			try
			{
				found.Invoke(component, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}

		private static MethodInfo Find(Type type, string method)
		{
			string key = type.FullName + "." + method;
			MethodInfo found;
			if (!_methods.TryGetValue(key, out found))
			{
				for (Type t = type; found == null && t != null; t = t.BaseType)
				{
					found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				_methods[key] = found;
			}
			return found;
		}

		internal static Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { Routine = routine };
			_coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		private static void Step(Coroutine coroutine)
		{
			try
			{
				coroutine.Done = !coroutine.Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.Log(e);
				coroutine.Done = true;
			}
			if (!coroutine.Done)
			{
				coroutine.Wait = coroutine.Routine.Current;
				coroutine.Frame = _frame;
				coroutine.Since = _clock;
			}
		}

		private static bool IsReady(Coroutine coroutine)
		{
			if (coroutine.Done)
			{
				return false;
			}
			WaitForSeconds seconds = coroutine.Wait as WaitForSeconds;
			if (seconds != null)
			{
				return _clock - coroutine.Since >= seconds.Seconds - 1e-6;
			}
			Coroutine other = coroutine.Wait as Coroutine;
			if (other != null)
			{
				return other.Done;
			}
			WWW www = coroutine.Wait as WWW;
			if (www != null)
			{
				return www.isDone;
			}
			return _frame > coroutine.Frame;
		}
	}
}
