// Stand-in for the Unity player loop, the stand-in's own API for hosts (the example, the tests):
// Engine.Frame runs one frame in the engine's order, level loads call the host's builder, and
// Engine.Reset clears the whole world between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static string pendingLevel;

		/// <summary>Level names by build index, as the build settings list them.</summary>
		public static readonly List<string> BuildLevels = new List<string>();

		/// <summary>The host's builder: called with the level's name after each level load.</summary>
		public static Action<string> BuildLevel;

		public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

		/// <summary>Runs frames until the given seconds of unscaled time have passed.</summary>
		public static void Run(float seconds, float frame = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-6f; t += frame) Frame(frame);
		}

		/// <summary>One frame: Start, FixedUpdate, Update, coroutines, audio clocks, OnGUI, end of
		/// frame, then a pending level load.</summary>
		public static void Frame(float seconds = 1f / 60f)
		{
			Time.Advance(seconds);
			foreach (MonoBehaviour b in Running()) if (!b.started) { b.started = true; b.Send("Start"); }
			foreach (MonoBehaviour b in Running()) b.Send("FixedUpdate");
			foreach (MonoBehaviour b in Running()) b.Send("Update");
			Resume(false);
			foreach (AudioSource a in objects.ToList().SelectMany(g => g.components.OfType<AudioSource>())) a.Advance(Time.deltaTime);
			GUI.BeginPass();
			foreach (MonoBehaviour b in Running()) b.Send("OnGUI");
			GUI.EndPass();
			Resume(true);
			Input.Clear();
			if (pendingLevel != null) LoadPending();
		}

		static List<MonoBehaviour> Running()
		{
			return objects.Where(g => g.Live).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(b => b.enabled && b.awake).ToList();
		}

		internal static void RequestLevel(string name) { pendingLevel = name; }

		static void LoadPending()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) g.DestroyNow();
			GUI.Reset();
			Application.loadedLevelName = name;
			Application.loadedLevel = BuildLevels.IndexOf(name);
			Console.WriteLine("[engine] loaded level " + name);
			BuildLevel?.Invoke(name);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner).ToList()) Finish(c);
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.Live) { Finish(c); continue; }
				object w = c.waitingOn;
				bool ready = w is WaitForEndOfFrame ? endOfFrame
					: !endOfFrame && (w == null
						|| (w is WaitForSeconds s && Time.time >= s.until)
						|| (w is WWW www && www.isDone)
						|| (w is Coroutine inner && inner.done)
						|| (w is AsyncOperation op && op.isDone));
				if (ready) Step(c);
			}
		}

		// A coroutine that ends resumes, in the same frame, the ones waiting on it, as Unity does.
		static void Step(Coroutine c)
		{
			if (!c.routine.MoveNext())
			{
				Finish(c);
				foreach (Coroutine outer in coroutines.Where(o => o.waitingOn == c).ToList()) Step(outer);
				return;
			}
			c.waitingOn = c.routine.Current;
			if (c.waitingOn is WaitForSeconds s) s.until = Time.time + s.seconds;
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		/// <summary>Clears the whole world: objects, coroutines, saved prefs, input, time, the
		/// loaded level and the stand-ins' state.</summary>
		public static void Reset()
		{
			coroutines.Clear();
			foreach (GameObject g in objects.ToList()) g.DestroyNow();
			objects.Clear();
			pendingLevel = null;
			BuildLevels.Clear();
			BuildLevel = null;
			Time.Reset();
			Input.Clear();
			PlayerPrefs.DeleteAll();
			Application.Reset();
			Screen.width = 1024;
			Screen.height = 768;
			SystemInfo.deviceModel = "Stand-in Device";
			Physics.gravity = new Vector3(0, -9.81f, 0);
			Resources.Reset();
			GUI.Reset();
			UIButton.current = null;
			UIToggle.current = null;
			UIProgressBar.current = null;
			Prime31.EtceteraAndroid.Reset();
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingOn;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		internal float until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float seconds)
		{
			deltaTime = seconds * timeScale;
			time += deltaTime;
			frameCount++;
		}

		internal static void Reset() { timeScale = 1f; deltaTime = 0f; time = 0f; frameCount = 0; }
	}
}
