/*
 * Xunit tests that build each lab from fresh objects and drive it with direct handler calls, Input
 * values and Engine.Frame or Engine.Run. They then assert what a player would see: thermometer
 * fill, temperature steps, label suffixes, atom layers, pinch scales, arc tilt, gravity swaps,
 * dropped balls, plasma bolts and ambient motion. Helpers build the shared rigs (HeatLab, Plasma,
 * MainCamera) and the gestures (Tap, Pinch). Each gesture sets Input.touches and then runs one
 * frame, so the next assertion reads the state that frame left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LabTests : EngineTest
{
	/// <summary>
	/// The out parameters are copied into the locals i and f because a lambda cannot capture out
	/// parameters. The ice and flame are made active beforehand, while the controller's fields are
	/// set inside Scene so its Awake and OnEnable see them. The 44100 * 60 sample clip at 44100 Hz
	/// is one minute of mono audio.
	/// </summary>
	static AR01mainController HeatLab(out MeshMorpher ice, out ParticleSystem flame)
	{
		var i = ice = Make<MeshMorpher>("IceCube");
		var f = flame = Make<ParticleSystem>("Flame");
		return Scene<AR01mainController>("Lab", c =>
		{
			c.burner = Make<UIToggle>("Burner");
			c.thermometer = Make<UISprite>("Thermometer");
			c.thermometer.fillAmount = 0f;
			c.flame = f.gameObject;
			c.temperatureSwitch = new GameObject("Switch");
			c.iceCube = i.gameObject;
			c.gasSound = c.gameObject.AddComponent<AudioSource>();
			c.gasSound.clip = AudioClip.Create("gas", 44100 * 60, 1, 44100, false);
		});
	}

	[Fact]
	public void HeatLabBurnerRaisesThermometerAndSwitchingOffLoadsAR02()
	{
		var lab = HeatLab(out MeshMorpher ice, out ParticleSystem flame);
		Engine.Frame();

		lab.burner.value = true;
		// UIToggle.current is pointed at the burner before OnFire is called directly, as NGUI sets
		// it during a toggle's callback.
		UIToggle.current = lab.burner;
		lab.OnFire();
		Assert.True(flame.isPlaying);
		Assert.True(lab.gasSound.isPlaying);
		Assert.Equal(30f, ice.m_OneLoopLength);

		// The expected fill stays 0 through the first 4 seconds of burning, lies between 0.01 and
		// 0.2 at 6 seconds, and between 0.2 and 0.2493 at 10.
		Engine.Run(4f);
		Assert.Equal(0f, lab.thermometer.fillAmount);
		Engine.Run(2f);
		Assert.InRange(lab.thermometer.fillAmount, 0.01f, 0.2f);
		Engine.Run(4f);
		Assert.InRange(lab.thermometer.fillAmount, 0.2f, 0.2493f);

		// The expected temperatures here and in the next test fit OnMore as t * 2 + 2 and OnLess
		// as (t - 1) / 2: 0 gives 2 then 6, and 6 gives 2.5.
		lab.OnMore();
		lab.OnMore();
		Assert.Equal(6f, lab.temperature);
		lab.OnLess();
		Assert.Equal(2.5f, lab.temperature);
		Assert.Equal(1.5f, ice.m_Pace, 4);
		Engine.Frame();
		// Across both tests the switch's local y angle is twice the temperature, capped at 90: 2.5
		// gives 5, 30 gives 60 and 62 gives 90.
		Assert.Equal(5f, lab.temperatureSwitch.transform.localEulerAngles.y, 3);

		lab.burner.value = false;
		lab.OnFire();
		Engine.Frame();
		// Switching the burner off leaves the fill at 0.165 after one frame and loads the AR02
		// level.
		Assert.Equal(0.165f, lab.thermometer.fillAmount);
		Assert.Equal("AR02", Application.loadedLevelName);
	}

	[Fact]
	public void HeatLabRangesSetFlamePitchAndSwitchAndOffBeforeOnStays()
	{
		var lab = HeatLab(out _, out ParticleSystem flame);
		lab.hotColor = Color.red;
		lab.mediumColor = Color.green;
		lab.coldColor = Color.black;
		// Presses one button and runs a frame, then checks temperature, gas pitch, flame start
		// color and switch angle together.
		void Step(Action press, float t, float pitch, Color c, float angle)
		{
			press();
			Engine.Frame();
			Assert.Equal(t, lab.temperature);
			Assert.Equal(pitch, lab.gasSound.pitch);
			Assert.Equal(c, flame.startColor);
			Assert.Equal(angle, lab.temperatureSwitch.transform.localEulerAngles.y, 3);
		}
		// With the burner toggle never set on, OnFire leaves the temperature at 0 and loads no
		// level, as the empty loadedLevelName shows.
		Step(lab.OnFire, 0, 0.1f, Color.red, 0);
		Assert.Equal("", Application.loadedLevelName);
		// These three presses take 0 to 2, 6 and 14, so the fourth press in Step reaches 30.
		lab.OnMore();
		lab.OnMore();
		lab.OnMore();
		Step(lab.OnMore, 30, 1, Color.green, 60);
		// 62 is the top, so a further OnMore stays at 62. At the points checked, 0 and 14.75
		// expect pitch 0.1 and the hot color; 30 and 30.5 expect pitch 1 and the medium color; 62
		// expects pitch 1.5 and the cold color.
		Step(lab.OnMore, 62, 1.5f, Color.black, 90);
		Step(lab.OnMore, 62, 1.5f, Color.black, 90);
		Step(lab.OnLess, 30.5f, 1, Color.green, 61);
		// 14.75 is (30.5 - 1) / 2, and its angle of 29.5 is twice that.
		Step(lab.OnLess, 14.75f, 0.1f, Color.red, 29.5f);
	}

	/// <summary>
	/// Runs several times in one test, so it resets the engine itself. The sprites are assigned in
	/// the order of the expected name list, so the names check sprites L0 to L6 in turn.
	/// </summary>
	static void AssertLabels(string suffix, SystemLanguage language, string country = null)
	{
		Engine.Reset();
		Application.systemLanguage = language;
		if (country != null) PlayerPrefs.SetString("CountryCode", country);
		var c = Make<AR01_LanguageController>("Labels");
		var s = Enumerable.Range(0, 7).Select(i => Make<UISprite>("L" + i)).ToArray();
		c.explore = s[0]; c.split = s[1]; c.hydrogen = s[2]; c.lithium = s[3]; c.carbon = s[4]; c.oxygen = s[5]; c.caesium = s[6];
		Engine.Frame();
		Assert.Equal(new[] { "exploreAtom", "splitAtom", "hydrogen", "lithium", "carbon", "oxygen", "caesium" }.Select(n => n + "_" + suffix),
			s.Select(x => x.spriteName));
	}

	[Fact]
	public void LabLabelsTakeTheLanguageSuffix()
	{
		AssertLabels("EN", SystemLanguage.English);
		AssertLabels("KR", SystemLanguage.Korean);
		// Thai keeps TH with the HK country code set, and French takes FRCA only with CA.
		AssertLabels("TH", SystemLanguage.Thai, "HK");
		AssertLabels("FRCA", SystemLanguage.French, "CA");
		AssertLabels("CN", SystemLanguage.Chinese, "CN");
	}

	[Fact]
	public void LabLabelRegionsNeedTheirLanguageAndElseEnglish()
	{
		// Chinese maps both TW and HK to TW. Chinese with no country, French with HK, Spanish with
		// MX and German with CA all fall back to EN. Spanish needs ES for ES, and Slovenian takes
		// SI with no country set.
		AssertLabels("TW", SystemLanguage.Chinese, "TW");
		AssertLabels("TW", SystemLanguage.Chinese, "HK");
		AssertLabels("EN", SystemLanguage.French, "HK");
		AssertLabels("EN", SystemLanguage.Chinese);
		AssertLabels("ES", SystemLanguage.Spanish, "ES");
		AssertLabels("EN", SystemLanguage.Spanish, "MX");
		AssertLabels("SI", SystemLanguage.Slovenian);
		AssertLabels("EN", SystemLanguage.German, "CA");
	}

	[Fact]
	public void AtomExplorerSpinsOnlyCheckedAtomsAndResetPutsAllBack()
	{
		// Five atoms sit under a shared spinner, each turning at 90 degrees a second and carrying
		// one electron child; the sixth toggle has no atom.
		var spinner = new GameObject("Spinner");
		var atoms = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			atoms[i] = Make<rotateCenter>(i.ToString(), spinner).gameObject;
			atoms[i].GetComponent<rotateCenter>().speed = 90f;
			new GameObject("Electron").transform.parent = atoms[i].transform;
		}
		var toggles = Enumerable.Range(0, 6).Select(i => Make<UIToggle>("Toggle" + i)).ToArray();
		var lab = Scene<AR02MainController>("Lab", c => { c.atomCheck = toggles; c.atomModel = atoms; c.spinner = spinner; });
		int[] Layers() { return atoms.SelectMany(a => new[] { a.layer, a.transform.GetChild(0).gameObject.layer }).ToArray(); }
		Assert.All(Layers(), l => Assert.Equal(8, l));

		// The spinner is turned 30 degrees about z first; the expected world angles below leave
		// this turn out.
		spinner.transform.Rotate(0, 0, 30);
		toggles[1].value = toggles[3].value = true;
		lab.onAtom();
		Engine.Run(0.5f);
		// Checked atoms 1 and 3 and their electrons go to layer 9, and the rest stay on 8. Half a
		// second at 90 degrees a second gives the 45 degrees expected for the checked atoms.
		Assert.Equal(new[] { 8, 8, 9, 9, 8, 8, 9, 9, 8, 8 }, Layers());
		Assert.Equal(new[] { 0f, 45f, 0f, 45f, 0f }, atoms.Select(a => (float)Math.Round(a.transform.eulerAngles.z, 2)));

		// The sixth toggle is set on just before reset, and every atom and electron is still
		// expected back on layer 8.
		toggles[5].value = true;
		lab.onResetAtom();
		Assert.All(Layers(), l => Assert.Equal(8, l));
	}

	/// <summary>
	/// The first touch stays at the origin, and finger 1 ends at (to, 0) after moving by to - from,
	/// so the gap between the fingers changes from the from value to the to value; one frame then
	/// runs.
	/// </summary>
	static void Pinch(float from, float to)
	{
		Input.touches = new[] { new Touch(), new Touch { fingerId = 1, position = new Vector2(to, 0), deltaPosition = new Vector2(to - from, 0) } };
		Engine.Frame();
	}

	[Fact]
	public void PinchZoomStopsAtLimitsAndMassZoomNeedsItsToggle()
	{
		var zoom = Make<ZoomPitch>("Model");
		var mass = Make<ZoomPitchMass>("Magnet");
		var body = mass.gameObject.AddComponent<Rigidbody>();
		mass.sizeButton = Make<UIToggle>("Size");
		zoom.minScale = mass.minScale = 1f;
		zoom.maxScale = mass.maxScale = 2.5f;
		zoom.factor = mass.factor = 0.01f;
		// Ten 10-pixel spreads take the model from scale 1 to 1.5, a step of 0.05 each, and twenty
		// closes take it down by the same step.
		for (int i = 0; i < 10; i++) Pinch(200, 210);
		Assert.Equal(1.5f, zoom.transform.localScale.x, 4);
		for (int i = 0; i < 20; i++) Pinch(210, 200);
		Assert.Equal(0.5f, zoom.transform.localScale.y, 4);
		// The mass model ignores pinches while its size toggle is off, even after OnSize.
		Assert.Equal(1f, mass.transform.localScale.z);
		mass.OnSize();
		Pinch(200, 210);
		Assert.Equal(1f, mass.transform.localScale.z);
		mass.sizeButton.value = true;
		mass.OnSize();
		// With the toggle on, two spreads give 1.2, a step of 0.1 each from 1. Mass is then
		// expected at twice the scale vector's magnitude and angular drag at 1.2 times it.
		Pinch(200, 210);
		Pinch(200, 210);
		Engine.Frame();
		Assert.Equal(1.2f, mass.transform.localScale.z, 4);
		Assert.Equal(mass.transform.localScale.magnitude * 2f, body.mass, 4);
		Assert.Equal(mass.transform.localScale.magnitude * 1.2f, body.angularDrag, 4);
	}

	[Fact]
	public void ArcTiltFollowsSliderOnceToggledOn()
	{
		var arc = Make<ArcPitch>("Arc");
		arc.sizeButton = Make<UIToggle>("Arc toggle");
		arc.arcValue = Make<UISlider>("Arc slider");
		arc.arcValue.value = 0.5f;
		arc.curveValue = 60f;
		arc.wire = new GameObject("Wire");
		arc.ball = Make<FixedJoint>("Ball").gameObject;
		var parts = new[] { arc.gameObject, arc.wire, arc.ball };
		arc.OnArc();
		Engine.Frame();
		Assert.All(parts, p => Assert.Equal(0f, p.transform.eulerAngles.x));

		// Once the toggle is on, the tilt is the slider value times curveValue: 0.5 * 60 = 30
		// degrees about x for the arc, the wire and the ball. Before that, OnArc leaves all three
		// at 0.
		arc.sizeButton.value = true;
		arc.OnArc();
		Engine.Frame();
		Assert.All(parts, p => Assert.Equal(30f, p.transform.eulerAngles.x, 3));
		// Toggling on also expects the ball's FixedJoint to stop auto-configuring its connected
		// anchor.
		Assert.False(arc.ball.GetComponent<FixedJoint>().autoConfigureConnectedAnchor);
		// A new slider value shows after one frame with no further OnArc call: 0.25 * 60 = 15.
		arc.arcValue.value = 0.25f;
		Engine.Frame();
		Assert.All(parts, p => Assert.Equal(15f, p.transform.eulerAngles.x, 3));
	}

	/// <summary>
	/// A Gravity component is added only for a nonzero value, so item buttons and any button made
	/// without a value carry none.
	/// </summary>
	static UIButton Button(string name, float gravity = 0f)
	{
		var b = Make<UIButton>(name);
		if (gravity != 0f) b.gameObject.AddComponent<Gravity>().gravity = new Vector3(0, gravity, 0);
		return b;
	}

	[Fact]
	public void GravityLabSwapsGravityShowsItemsAndResets()
	{
		var earth = Button("EartButton", -9.8f);
		var moon = Button("MoonButton", -1.6f);
		var shelf = new GameObject("Shelf");
		shelf.transform.position = new Vector3(5, 0, 0);
		var items = new Item[2];
		var points = new Transform[2];
		var buttons = new UIButton[2];
		// Each item is made inactive and then parented to the shelf at local (i, 1, 0), which is
		// world (5 + i, 1, 0). Its point sits at height 3 * i + 3, and its button carries an
		// ItemSelector with the index.
		for (int i = 0; i < 2; i++)
		{
			var go = new GameObject("Item" + i);
			go.SetActive(false);
			items[i] = go.AddComponent<Item>();
			go.transform.parent = shelf.transform;
			go.transform.localPosition = new Vector3(i, 1, 0);
			points[i] = new GameObject("Point" + i).transform;
			points[i].position = new Vector3(0, 3 * i + 3, 0);
			buttons[i] = Button("ItemButton" + i);
			buttons[i].gameObject.AddComponent<ItemSelector>().itemIndex = i;
		}
		var lab = Scene<GravityController>("Lab", c =>
		{
			c.itemPoints = points; c.items = items; c.itemButtons = buttons; c.gravitySelected = earth; c.earthButton = earth;
		});
		// After the first frame Earth counts as selected: its button is disabled and
		// Physics.gravity holds its -9.8.
		Engine.Frame();
		Assert.False(earth.isEnabled);
		Assert.Equal(new Vector3(0, -9.8f, 0), Physics.gravity);

		// Selecting the Moon swaps in its gravity and moves the disabled state from the Earth
		// button to the Moon button.
		UIButton.current = moon;
		lab.OnGravitySelection();
		Assert.Equal(new Vector3(0, -1.6f, 0), Physics.gravity);
		Assert.False(moon.isEnabled);
		Assert.True(earth.isEnabled);

		// Item 0 is shown at point 0, (0, 3, 0), and its button is disabled.
		UIButton.current = buttons[0];
		lab.OnSelectObject();
		Assert.True(items[0].gameObject.activeSelf);
		Assert.Equal(new Vector3(0, 3, 0), items[0].transform.position);
		Assert.False(buttons[0].isEnabled);

		// The reset button carries Earth's gravity. Reset restores Earth's selection, re-enables
		// the other buttons, and hides each item back under the shelf at its first world position.
		UIButton.current = Button("ResetButton", -9.8f);
		lab.OnReset();
		Assert.Equal(new Vector3(0, -9.8f, 0), Physics.gravity);
		Assert.True(moon.isEnabled);
		Assert.False(earth.isEnabled);
		Assert.All(buttons, b => Assert.True(b.isEnabled));
		for (int i = 0; i < 2; i++)
		{
			Assert.False(items[i].gameObject.activeSelf);
			Assert.Same(shelf.transform, items[i].transform.parent);
			Assert.Equal(new Vector3(5 + i, 1, 0), items[i].transform.position);
		}
	}

	/// <summary>
	/// Tagged MainCamera so the scripts find it as the main camera; it sits 10 units behind the
	/// origin, looking along z.
	/// </summary>
	static void MainCamera()
	{
		var cam = Make<Camera>("Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
	}

	/// <summary>
	/// One touch at (x, y), with y defaulting to 384, then one frame.
	/// </summary>
	static void Tap(TouchPhase phase, float x, float y = 384)
	{
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
		Engine.Frame();
	}

	/// <summary>
	/// Instantiated copies carry the (Clone) suffix, so this counts only spawned balls and not the
	/// prefab.
	/// </summary>
	static int Balls() { return Engine.Objects.Count(g => g.name == "Ball(Clone)"); }

	[Fact]
	public void DropAddsSphereOnThePlaneOnlyOnTapEndOrMouseRelease()
	{
		MainCamera();
		var plane = Make<BoxCollider>("Plane");
		plane.transform.position = new Vector3(0, 0, 10);
		plane.transform.localScale = new Vector3(600, 600, 1);
		var ball = Make<SphereCollider>("Ball");
		// The prefab is placed well off the plane, so taps on the plane do not reach it.
		ball.transform.position = new Vector3(-5000, 0, 0);
		var drop = Make<DropController>("Drop");
		drop.spherePrefab = ball.gameObject;
		drop.plane = plane.transform;

		// A Began touch adds nothing. The Ended touch at (612, 434) spawns a clone at (100, 50,
		// 0), and the mouse at 412 later gives x = -100, so the expected points fit x = px - 512
		// and y = py - 384 on this plane.
		Tap(TouchPhase.Began, 612, 434);
		Assert.Equal(0, Balls());
		Tap(TouchPhase.Ended, 612, 434);
		var spawned = Engine.Objects.Single(g => g.name == "Ball(Clone)");
		Assert.Equal(new Vector3(100, 50, 0), spawned.transform.position);

		// Neither a repeat tap at the same point nor one at x = 1000 adds a ball.
		Tap(TouchPhase.Ended, 612, 434);
		Tap(TouchPhase.Ended, 1000);
		Assert.Equal(1, Balls());

		Input.mouseButtonUp = true;
		Input.mousePosition = new Vector3(412, 384, 0);
		Engine.Frame();
		Assert.Equal(2, Balls());
		Assert.Contains(Engine.Objects, g => g.transform.position == new Vector3(-100, 0, 0));
		// A mouse release in the same frame as a touch that has only begun adds no ball.
		Input.mouseButtonUp = true;
		Input.mousePosition = new Vector3(312, 384, 0);
		Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
		Engine.Frame();
		Assert.Equal(2, Balls());
	}

	/// <summary>
	/// Three distinct textures per gas, so Assert.Same can tell which array a bolt's texture came
	/// from.
	/// </summary>
	static Texture2D[] Textures() { return new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) }; }

	/// <summary>
	/// Two bolts sit under one container, each with a renderer, a one-second zap clip and its own
	/// spark. The sphere has radius 100 and is centred at z = 200, and the light starts at
	/// intensity 2.
	/// </summary>
	static ElectroSphereTouch Plasma(out LightningBolt[] bolts)
	{
		MainCamera();
		var light = Make<Light>("Light");
		light.intensity = 2f;
		var container = new GameObject("Bolts");
		var b = bolts = new LightningBolt[2];
		for (int i = 0; i < 2; i++)
		{
			b[i] = Make<LightningBolt>("Bolt" + i, container);
			b[i].gameObject.AddComponent<Renderer>();
			b[i].gameObject.AddComponent<AudioSource>().clip = AudioClip.Create("zap", 44100, 1, 44100, false);
			b[i].touchSprite = new GameObject("Spark" + i).transform;
		}
		return Scene<ElectroSphereTouch>("Plasma", c =>
		{
			c.sphere = Make<SphereCollider>("Sphere");
			c.sphere.radius = 100f;
			c.sphere.transform.position = new Vector3(0, 0, 200);
			c.lightningContainer = container.transform;
			c.electroLight = light;
			c.neon = Textures(); c.xeno = Textures(); c.kripton = Textures(); c.Default = Textures();
			c.neonLight = Color.red; c.xenoLight = Color.green; c.kriptonLight = Color.black; c.DefaultLight = new Color(0, 0, 1);
		});
	}

	[Fact]
	public void PlasmaTouchLightsSphereLeavingPausesEndingStops()
	{
		var plasma = Plasma(out LightningBolt[] bolts);
		Light light = plasma.electroLight;
		AudioSource zap = bolts[0].audio;
		Assert.False(light.enabled);

		// A tap at x = 512 reaches the sphere: bolt 0 moves to its near surface at z = 200 - 100 =
		// 100, its zap plays and its spark shows.
		Tap(TouchPhase.Began, 512);
		Assert.True(light.enabled);
		Assert.True(zap.isPlaying);
		Assert.True(bolts[0].touchSprite.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, 0, 100), bolts[0].transform.position);
		Assert.InRange(light.intensity, 2f, 4f);

		// Sliding off the sphere pauses the zap, keeping its time above 0, hides the spark, and
		// returns the bolt to the sphere's centre.
		Tap(TouchPhase.Moved, 900);
		Assert.False(zap.isPlaying);
		Assert.True(zap.time > 0f);
		Assert.False(bolts[0].touchSprite.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, 0, 200), bolts[0].transform.position);

		// Lifting the finger turns the light off, stops the zap with its time back at 0, and
		// restores intensity 2.
		Tap(TouchPhase.Ended, 900);
		Assert.False(light.enabled);
		Assert.False(zap.isPlaying);
		Assert.Equal(0f, zap.time);
		Assert.False(bolts[0].isTouchMoving);
		Assert.Equal(2f, light.intensity);

		// A finger past the bolts is ignored, from its start on the sphere to its end.
		Tap(TouchPhase.Began, 512);
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
		{
			Input.touches = new[] { new Touch { phase = phase, position = new Vector2(512, 384), fingerId = 2 } };
			Engine.Frame();
		}
		Assert.True(light.enabled);
		Assert.True(zap.isPlaying);
	}

	[Fact]
	public void PlasmaGasTogglesAndIntensitySwapEveryBolt()
	{
		var plasma = Plasma(out LightningBolt[] bolts);
		// k = 0.8 + index / 5 gives 0.8, 1 and 1.2 for indices 0 to 2. Speed is then 1.6, 2 or
		// 2.4; scale is 1.96, 2.45 or 2.94; and pitch is 0.9, 1 or 1.1.
		void Check(Texture2D[] gas, Color light, int index)
		{
			float k = 0.8f + index / 5f;
			Assert.All(bolts, b =>
			{
				Assert.Same(gas[index], b.renderer.material.mainTexture);
				Assert.Equal(2f * k, b.speed, 4);
				Assert.Equal(2.45f * k, b.scale, 4);
				Assert.Equal(0.9f + index / 10f, b.audio.pitch, 4);
			});
			Assert.Equal(light, plasma.electroLight.color);
		}
		// Points UIToggle.current at a fresh toggle whose name selects the gas, as NGUI does in a
		// toggle callback, then calls ChangeColor.
		void Toggle(string name, bool on)
		{
			UIToggle.current = Make<UIToggle>(name);
			UIToggle.current.value = on;
			plasma.ChangeColor();
		}
		Toggle("0_Toggle_Default", true);
		Check(plasma.Default, new Color(0, 0, 1), 1);
		// A toggle going off and a toggle with an unknown name both leave the Default gas in
		// place.
		Toggle("1_Toggle_Neon", false);
		Toggle("Other", true);
		Check(plasma.Default, new Color(0, 0, 1), 1);
		Toggle("1_Toggle_Neon", true);
		Check(plasma.neon, Color.red, 1);
		// 3_Toggle_Xenon selects the kripton textures and black light, and 2_Toggle_Argon selects
		// the xeno ones.
		Toggle("3_Toggle_Xenon", true);
		Check(plasma.kripton, Color.black, 1);
		Toggle("2_Toggle_Argon", true);
		Check(plasma.xeno, Color.green, 1);

		// Slider values 0, 0.5 and 1 select indices 0, 1 and 2 while the gas stays xeno.
		var slider = UIProgressBar.current = Make<UISlider>("Intensity");
		foreach (var (value, index) in new[] { (0f, 0), (0.5f, 1), (1f, 2) })
		{
			slider.value = value;
			plasma.IntensitySlider();
			Check(plasma.xeno, Color.green, index);
		}
	}

	[Fact]
	public void PhysicsHelpersDestroySleepAndSoundOnFirstBrickHit()
	{
		var wall = Make<DestroyOnCollision>("Wall");
		var ball = Make<Rigidbody>("Ball");
		wall.SendMessage("OnCollisionEnter", new Collision { collider = ball.gameObject.AddComponent<SphereCollider>(), rigidbody = ball });
		// A destroyed object tests false through Unity's bool conversion, so the ball is gone and
		// the wall remains.
		Assert.False(ball.gameObject);
		Assert.True(wall.gameObject);

		var body = Make<Rigidbody>("Crate");
		body.gameObject.AddComponent<RB_Sleep>();

		var hit = Make<soundCollider>("Glass");
		var soft = Make<soundCollider>("Pane");
		foreach (var s in new[] { hit, soft })
		{
			s.gameObject.AddComponent<AudioSource>();
			s.hitSound = AudioClip.Create("crash", 4410, 1, 44100, false);
		}
		// Sets the Glass volume to 0.5; Pane keeps 0, as its output line shows.
		hit.SendMessage("soundEffector", 0.5f);
		Engine.Frame();
		// One frame with RB_Sleep attached is expected to put the crate to sleep.
		Assert.True(body.IsSleeping());

		Collision By(string tag) { var c = Make<BoxCollider>("Brick"); c.tag = tag; return new Collision { collider = c }; }
		// Console output is captured to read the audio lines, then restored in finally so later
		// tests write to the real console.
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try
		{
			hit.SendMessage("OnCollisionEnter", By("ground"));
			hit.SendMessage("OnCollisionEnter", By("bricks"));
			hit.SendMessage("OnCollisionEnter", By("softBricks"));
			hit.SendMessage("OnCollisionEnter", By("bricks"));
			soft.SendMessage("OnCollisionEnter", By("softBricks"));
		}
		finally { Console.SetOut(console); }
		// Only Glass's first bricks hit plays; its ground hit, its softBricks hit and its second
		// bricks hit add no line. Pane plays on a softBricks hit.
		Assert.Equal(new[] { "[audio] Glass plays one shot crash at volume 0.5", "[audio] Pane plays one shot crash at volume 0" },
			output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
	}

	/// <summary>
	/// Maps an angle in 0 to 360 into -180 to 180, so a tilt of 355 reads as -5.
	/// </summary>
	static float Signed(float a) { return a > 180f ? a - 360f : a; }

	[Fact]
	public void AmbientMotionJittersFlickersTurnsFacesAndWaves()
	{
		MainCamera();
		var candle = Make<Candle>("Candle");
		candle.transform.eulerAngles = new Vector3(0, 90, 0);
		var flame = Make<Light>("Flame");
		var flicker = flame.gameObject.AddComponent<CandleLight>();
		flicker.flickerSpeed = 2;
		var mill = Make<Rotate>("Mill");
		var tree = Make<TreeLookAt>("Tree");
		tree.transform.position = new Vector3(10, 0, 0);
		var wave = Make<waveController>("Wave");

		// Sixty frames add 120 values, and more than 100 distinct ones shows that the candle
		// jitter and flame flicker change from frame to frame.
		var seen = new HashSet<float>();
		for (int i = 0; i < 60; i++)
		{
			Engine.Frame();
			Vector3 e = candle.transform.eulerAngles;
			Assert.InRange(Signed(e.x), -5f, 5f);
			Assert.InRange(Signed(e.z), -5f, 5f);
			Assert.Equal(90f, e.y, 3);
			Assert.InRange(flame.intensity, 0f, 2f);
			seen.Add(e.x);
			seen.Add(flame.intensity);
		}
		Assert.True(seen.Count > 100);
		Assert.Equal(100f, mill.transform.eulerAngles.y, 2);
		// The tree at (10, 0, 0) faces the camera at (0, 0, -10), along (-1, 0, -1) normalised.
		Assert.Equal(new Vector3(-1, 0, -1).normalized, tree.transform.forward);
		// The expected wave offsets are x = 10 cos 1 ≈ 5.403 and y = |5 sin 5| ≈ 4.795.
		Assert.Equal(10f * Mathf.Cos(1f), wave.transform.localPosition.x, 3);
		Assert.Equal(Mathf.Abs(5f * Mathf.Sin(5f)), wave.transform.localPosition.y, 3);
	}
}
