// The example: a short host doing the engine's part. It builds the audio test screen (level 0) and
// the heat lab (level 1) as their scene files would, runs frames, and reads the user's actions as
// lines on standard input: press LABEL, type TEXT, tap NAME, wait SECONDS, screen, quit.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Handlers that Tap calls, keyed by widget object name; only the heat lab fills it, so on the
	/// audio test level every tap reports no widget.
	/// </summary>
	static readonly Dictionary<string, Action> wiring = new Dictionary<string, Action>();
	/// <summary>
	/// Set when Build meets a level it does not construct; it ends the input loop and keeps Step
	/// from drawing a frame of the empty level.
	/// </summary>
	static bool ended;

	static int Main(string[] args)
	{
		Engine.Reset();
		// Index 0 is AudioTest and index 1 is AR01, so the optional first argument picks the
		// starting level by number; a non-numeric argument makes int.Parse throw before any frame
		// runs.
		Engine.BuildLevels.AddRange(new[] { "AudioTest", "AR01" });
		Engine.BuildLevel = Build;
		Application.LoadLevel(args.Length > 0 ? int.Parse(args[0]) : 0);
		Step();
		string line;
		while (!ended && !Application.quitting && (line = Console.ReadLine()) != null)
		{
			// Splitting into at most two parts keeps spaces inside the argument, so "press
			// CrossFade Music1 to Music2" passes the whole label; a blank line gives the empty
			// command, which does nothing.
			string[] parts = line.Trim().Split(' ', 2);
			string arg = parts.Length > 1 ? parts[1] : string.Empty;
			switch (parts[0])
			{
				case "press":
					if (!GUI.Click(arg)) Console.WriteLine("No control " + arg + " on the screen");
					Step();
					break;
				case "type":
					GUI.Click("textfield");
					Input.inputString = arg;
					Step();
					break;
				case "tap": Tap(arg); Step(); break;
				// Wait advances engine time without Step, so a level loaded during it gets no
				// extra drawing frame; the invariant culture makes "0.5" parse the same under any
				// locale.
				case "wait": Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
				case "screen": PrintScreen(); break;
				case "quit": Application.Quit(); break;
				case "": break;
				default: Console.WriteLine("Commands: press LABEL, type TEXT, tap NAME, wait SECONDS, screen, quit"); break;
			}
		}
		return 0;
	}

	/// <summary>One frame, and one more when it loaded a level, so the new screen is drawn.</summary>
	static void Step()
	{
		// A load shows as a change of level name across the frame; for example a command that
		// loads AR01 from AudioTest costs two frames, the second drawing the lab.
		string level = Application.loadedLevelName;
		Engine.Frame();
		if (level != Application.loadedLevelName && !ended) Engine.Frame();
	}

	static void Build(string level)
	{
		// Cleared first so the previous level's handlers cannot be tapped after a load.
		wiring.Clear();
		if (level == "AudioTest") BuildAudioTest();
		else if (level == "AR01") BuildHeatLab();
		else
		{
			Console.WriteLine("Level " + level + " is not built by this example; the run ends.");
			ended = true;
		}
	}

	static void BuildAudioTest()
	{
		var go = new GameObject("AudioTest");
		// The object stays inactive while the component's fields are filled, so its activation
		// callbacks run only once the cube and clip names are set.
		go.SetActive(false);
		var test = go.AddComponent<TestAudioLogic>();
		test.cube = new GameObject("Cube");
		test.music1 = "Music1";
		test.music2 = "Music2";
		test.fx1 = "FxClick";
		test.fx2 = "FxBoom";
		test.jingle = "Jingle";
		test.walkLoop = "FxWalk";
		go.SetActive(true);
	}

	static void BuildHeatLab()
	{
		var ice = new GameObject("IceCube").AddComponent<MeshMorpher>();
		var flame = new GameObject("Flame").AddComponent<ParticleSystem>();
		var labels = new GameObject("Labels");
		// The same pattern for the label controller, whose seven sprite fields are set before it
		// activates.
		labels.SetActive(false);
		var language = labels.AddComponent<AR01_LanguageController>();
		language.explore = new GameObject("Explore").AddComponent<UISprite>();
		language.split = new GameObject("Split").AddComponent<UISprite>();
		language.hydrogen = new GameObject("Hydrogen").AddComponent<UISprite>();
		language.lithium = new GameObject("Lithium").AddComponent<UISprite>();
		language.carbon = new GameObject("Carbon").AddComponent<UISprite>();
		language.oxygen = new GameObject("Oxygen").AddComponent<UISprite>();
		language.caesium = new GameObject("Caesium").AddComponent<UISprite>();
		labels.SetActive(true);

		var go = new GameObject("AR01");
		go.SetActive(false);
		var lab = go.AddComponent<AR01mainController>();
		lab.burner = new GameObject("Burner").AddComponent<UIToggle>();
		lab.thermometer = new GameObject("Thermometer").AddComponent<UISprite>();
		lab.thermometer.fillAmount = 0f;
		lab.moreButton = new GameObject("More").AddComponent<UIButton>();
		lab.lessButton = new GameObject("Less").AddComponent<UIButton>();
		lab.flame = flame.gameObject;
		lab.temperatureSwitch = new GameObject("TemperatureSwitch");
		lab.iceCube = ice.gameObject;
		lab.gasSound = go.AddComponent<AudioSource>();
		lab.gasSound.clip = Resources.Load("Audio/Sounds/Music1") as AudioClip;
		lab.gasSound.loop = true;
		go.SetActive(true);

		// The widgets' wiring, as the scene sets it in the inspector.
		wiring["Burner"] = lab.OnFire;
		wiring["More"] = lab.OnMore;
		wiring["Less"] = lab.OnLess;
	}

	static void Tap(string name)
	{
		GameObject go = GameObject.Find(name);
		// A widget must be both active, as GameObject.Find requires, and wired.
		if (go == null || !wiring.ContainsKey(name)) { Console.WriteLine("No widget " + name); return; }
		UIToggle toggle = go.GetComponent<UIToggle>();
		// The toggle flips before its handler runs and becomes UIToggle.current, so the handler
		// reads the new value; UIButton.current is set even when null, as for the burner, which
		// has no button.
		if (toggle != null) { toggle.value = !toggle.value; UIToggle.current = toggle; }
		UIButton.current = go.GetComponent<UIButton>();
		wiring[name]();
	}

	static void PrintScreen()
	{
		Console.WriteLine("Level " + Application.loadedLevel + " (" + Application.loadedLevelName + ")");
		foreach (GUI.Control c in GUI.screen) Console.WriteLine("  " + c);
		foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy))
		{
			UIToggle t = go.GetComponent<UIToggle>();
			UISprite s = go.GetComponent<UISprite>();
			if (t != null) Console.WriteLine("  " + go.name + ": " + (t.value ? "on" : "off"));
			// A sprite with no sprite name prints its fill to three decimals, so the thermometer
			// shows "fill 0.000" until the lab changes it.
			if (s != null) Console.WriteLine("  " + go.name + ": " + (string.IsNullOrEmpty(s.spriteName) ? "fill " + s.fillAmount.ToString("0.000") : s.spriteName));
		}
		// The first lab controller found supplies the temperature line; on the audio test level
		// there is none and the line is skipped.
		AR01mainController lab = Engine.Objects.Select(g => g.GetComponent<AR01mainController>()).FirstOrDefault(c => c != null);
		if (lab != null) Console.WriteLine("  Temperature: " + lab.temperature + ", switch at " + lab.temperatureSwitch.transform.localEulerAngles.y.ToString("0.#") + " degrees");
	}
}
