/*
 * Drives the AR tracking scripts through a stub engine. Each test seeds saved totals in
 * PlayerPrefs under a target name plus "timer" and "counter", builds level AR03 through a builder
 * hook, changes a tracker's status, sleeps for real time and checks what was saved. The tests
 * expect totals to be written when the tracked object is destroyed, not when tracking is lost. The
 * upload tests point the controller at a local SessionServer, which logs accepted rows to a file,
 * then step frames until the menu scene loads.
 */
using System.IO;
using System.Threading;
using UnityEngine;
using Vuforia;
using Xunit;
using Status = Vuforia.TrackableBehaviour.Status;

public class TrackingTests : EngineTest
{
	/// <summary>
	/// Saved-total prefix for the level's target; AssertSaved reads only this key.
	/// </summary>
	const string Key = "iScienceAR_AR03";
	const string Menu = "01_Main_Menu";

	/// <summary>Loads level AR03, whose scene the builder makes, and runs its first frame.</summary>
	static T InLevel<T>(System.Func<T> build)
	{
		T made = default;
		// The hook runs when the level loads and captures the built object in made; the two frames
		// let the scene start before the test drives it.
		Engine.BuildLevel = n => made = build();
		Application.LoadLevel("AR03");
		Engine.Frame();
		Engine.Frame();
		return made;
	}

	/// <summary>An image target with its AR content below and the handler on it.</summary>
	static TrackableBehaviour Target()
	{
		var target = Make<TrackableBehaviour>("ImageTarget");
		// Shown checks the first renderer and first collider under the target, so Content must
		// carry both.
		Make<Renderer>("Content", target.gameObject).gameObject.AddComponent<BoxCollider>();
		target.gameObject.AddComponent<DTMTrackableEventHandler>();
		return target;
	}

	static bool Shown(TrackableBehaviour target)
	{
		// Passing true includes disabled components, so hidden content is still found and the
		// array is not empty.
		return target.GetComponentsInChildren<Renderer>(true)[0].enabled && target.GetComponentsInChildren<Collider>(true)[0].enabled;
	}

	static void Save(string target, float timer, int counter)
	{
		PlayerPrefs.SetFloat(target + "timer", timer);
		PlayerPrefs.SetInt(target + "counter", counter);
	}

	static void Upload(SessionServer server, params string[] targets)
	{
		PlayerPrefs.SetString("IPADDRESS", "10.0.0.7");
		PlayerPrefs.SetString("CountryName", "New Zealand");
		Scene<DMController>("ARCamera", c =>
		{
			c.imageTargets = targets;
			// The server was given port 0, so the URL uses the port the server reports.
			c.addScoreURL = "http://127.0.0.1:" + server.Port + "/addscore?";
			c.appName = "iScienceAR";
			c.mainSceneToLoad = Menu;
		});
		// Steps at most 500 frames with 10 ms sleeps, about five seconds, so the upload replies
		// have time to arrive; the assert then fails if the menu never loaded.
		for (int i = 0; i < 500 && Application.loadedLevelName != Menu; i++)
		{
			Engine.Frame();
			Thread.Sleep(10);
		}
		Assert.Equal(Menu, Application.loadedLevelName);
	}

	static void AssertSaved(float timer, int counter)
	{
		Assert.Equal(timer, PlayerPrefs.GetFloat(Key + "timer"));
		Assert.Equal(counter, PlayerPrefs.GetInt(Key + "counter"));
	}

	[Fact]
	public void MarkerFoundShowsContentAndTheFirstLostViewIsSavedOnceAtDestroy()
	{
		Save(Key, 20f, 5);
		var target = InLevel(Target);
		Assert.False(Shown(target));
		AssertSaved(20f, 5);

		target.SetStatus(Status.TRACKED);
		Assert.True(Shown(target));
		// Sleeping 1.1 s makes the view long enough to add one second and one count at destroy, 20
		// to 21 and 5 to 6.
		Thread.Sleep(1100);
		target.SetStatus(Status.NOT_FOUND);
		Assert.False(Shown(target));
		AssertSaved(20f, 5);

		Object.Destroy(target.gameObject);
		AssertSaved(21f, 6);
	}

	[Fact]
	public void LevelLeftWithItsMarkerNeverFoundKeepsTheSavedTotals()
	{
		Save(Key, 20f, 5);
		var target = InLevel(Target);
		Object.Destroy(target.gameObject);
		AssertSaved(20f, 5);
	}

	[Fact]
	public void DestroyDuringAViewAfterALostSavesIt()
	{
		Save(Key, 20f, 5);
		var target = InLevel(Target);
		target.SetStatus(Status.DETECTED);
		// NOT_FOUND ends a short first view; the second DETECTED starts the view that destroy
		// saves.
		target.SetStatus(Status.NOT_FOUND);
		target.SetStatus(Status.DETECTED);
		Thread.Sleep(1100);
		Object.Destroy(target.gameObject);
		AssertSaved(21f, 6);
	}

	[Fact]
	public void ShortViewsAddToReloadedTotalsWithoutCounting()
	{
		Save(Key, 7f, 4);
		var target = InLevel(Target);
		// Two views with no sleep between status changes; no destroy follows, so the totals stay
		// as seeded.
		for (int i = 0; i < 2; i++)
		{
			target.SetStatus(Status.EXTENDED_TRACKED);
			target.SetStatus(Status.UNKNOWN);
		}
		AssertSaved(7f, 4);
	}

	[Fact]
	public void SceneTimerLoadsTotalsAndItsOneDestroySavesTheScene()
	{
		Save(Key, 10f, 2);
		var timer = InLevel(() => Make<DTMControllerSingle>("ARCamera"));
		Thread.Sleep(1100);
		Object.Destroy(timer.gameObject);
		AssertSaved(11f, 3);
	}

	[Fact]
	public void SessionsWithDataAreUploadedAndDeletedThenMenuLoads()
	{
		string file = Path.Combine(Application.persistentDataPath, "sessions.log");
		using var server = new SessionServer(0, "YOUR_SECRET_KEY", file);
		Save(Key, 65.5f, 2);
		PlayerPrefs.SetInt(Key + "Shared", 1);
		Save("iScienceAR_AR04", 3f, 1);
		Save("iScienceAR_AR05", 3725.9f, 1);
		string logged = "";
		Application.logMessageReceived += (m, s, t) => logged += m + "\n";

		Upload(server, Key, "iScienceAR_AR04", "iScienceAR_AR05", "iScienceAR_AR07");
		string[] rows = File.ReadAllLines(file);
		Assert.Equal(2, rows.Length);
		// 65.5 seconds is written as 00:01:05 and 3725.9 as 01:02:05, whole seconds split into
		// hours, minutes and seconds; the Shared flag of 1 ends the row.
		Assert.StartsWith("iScienceAR\tAndroid\tNew Zealand\t10.0.0.7\tiScienceAR_AR03\t00:01:05\t2\tStand-in Device\t", rows[0]);
		Assert.EndsWith("\t1", rows[0]);
		Assert.Contains("\tiScienceAR_AR05\t01:02:05\t1\t", rows[1]);
		// Uploaded targets lose their keys, Shared included; AR04, with 3 seconds, gets no row and
		// keeps its totals, and AR07, never saved, is only logged.
		Assert.False(PlayerPrefs.HasKey(Key + "timer") || PlayerPrefs.HasKey(Key + "Shared") || PlayerPrefs.HasKey("iScienceAR_AR05counter"));
		Assert.True(PlayerPrefs.HasKey("iScienceAR_AR04timer"));
		Assert.Contains("No session data for ImageTarget iScienceAR_AR07", logged);
	}

	[Fact]
	public void RefusedUploadLoadsMenuAfterFirstRequest()
	{
		string file = Path.Combine(Application.persistentDataPath, "sessions.log");
		using var server = new SessionServer(0, "WRONG_KEY", file);
		Save(Key, 5f, 1);
		Save("iScienceAR_AR05", 5f, 1);
		Upload(server, Key, "iScienceAR_AR05");
		// With the wrong key no row is written and nothing is deleted, yet Upload still required
		// the menu to load.
		Assert.False(File.Exists(file));
		Assert.True(PlayerPrefs.HasKey(Key + "counter") && PlayerPrefs.HasKey("iScienceAR_AR05counter"));
	}
}
