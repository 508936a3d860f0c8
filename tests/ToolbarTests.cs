/*
 * Xunit tests for the Android back key, localized dialogs and mail text, and the AR toolbar's
 * snapshot, mail, save, reset and home buttons. They also cover the settings camera, timed scene
 * loaders, store site choice, atlas choice by screen width, and the reporter GUI. Level loads go
 * through Engine.BuildLevel: BuildToolbar rebuilds the toolbar rig for each AR0 level and counts
 * builds in built. Load runs two frames after the load before a test uses bar. Dialogs are read
 * back from EtceteraAndroid.shown, newest last.
 */
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class ToolbarTests : EngineTest
{
	/// <summary>
	/// Records OnApplicationQuit, so the test can see that pressing QUIT delivers the quit message.
	/// </summary>
	class Ear : MonoBehaviour
	{
		public bool heard;
		void OnApplicationQuit() { heard = true; }
	}

	static string Last { get { return EtceteraAndroid.shown.Last(); } }
	static string Shot { get { return Application.persistentDataPath + "/Screenshot.png"; } }
	/// <summary>
	/// Number of levels BuildToolbar has built; 2 after a reset shows the level was loaded again.
	/// </summary>
	int built;
	settingsBarController bar;
	TweenPosition share;
	UITexture snapshot;

	// The AR level's toolbar, fader, NGUI camera, snapshot object and share panel.
	void BuildToolbar(string level)
	{
		// Only AR0 levels get a toolbar; ARCameraScene and mainMenu load empty here.
		if (level.StartsWith("AR0"))
		{
			built++;
			Make<TweenAlpha>("Fader").tag = "fader";
			Make<Camera>("NGUI Camera").tag = "NGUICamera";
			share = Make<TweenPosition>("Share");
			share.to = new Vector3(0, 200, 0);
			var loader = Make<snapShotLoader>("Snapshot");
			loader.tag = "snapshot";
			loader.backShareTween = share.gameObject;
			snapshot = loader.gameObject.AddComponent<UITexture>();
			bar = Make<settingsBarController>("Toolbar");
		}
	}

	void Load(string level)
	{
		Engine.BuildLevel = BuildToolbar;
		Application.LoadLevel(level);
		Engine.Frame();
		Engine.Frame();
	}

	[Fact]
	public void BackKeyAsksInTheDeviceLanguageAndOnlyQuitQuits()
	{
		var ear = Make<Ear>("Ear");
		PlayerPrefs.SetString("CountryCode", "ES");
		AndroidController c = null;
		foreach (var (language, alert) in new[] {
			(SystemLanguage.Korean, "alert \"알림!\": 앱을 종료하시겠습니까? [종료] [닫기]"),
			(SystemLanguage.Spanish, "alert \"¡Atención!\": ¿Quieres salir de la aplicación? [SALIR] [Descartar]"),
			(SystemLanguage.English, "alert \"Attention!\": Do you want to quit the application? [QUIT] [Dismiss]") })
		{
			// The previous language's controller is destroyed before the next one is made; if (c)
			// uses Unity's check for a destroyed object.
			if (c) Object.Destroy(c.gameObject);
			Application.systemLanguage = language;
			c = Make<AndroidController>("Android");
			Input.keys.Add(KeyCode.Escape);
			Engine.Frame();
			Assert.Equal(alert, Last);
			// The second alert button is the dismiss choice, and pressing it is expected not to
			// quit.
			EtceteraAndroid.pressAlertButton(EtceteraAndroid.alertButtons[1]);
			Engine.Frame();
			Assert.False(Application.quitting);
		}
		// The loop ends on English, so this alert offers QUIT, and pressing it is expected to send
		// OnApplicationQuit.
		Input.keys.Add(KeyCode.Escape);
		Engine.Frame();
		EtceteraAndroid.pressAlertButton("QUIT");
		Assert.True(ear.heard);
	}

	[Fact]
	public void ShippedTextsServeEachLanguageBranch()
	{
		// Spanish with MX gets the English buttons and mail text.
		foreach (var (language, code, buttons, mail) in new[] {
			(SystemLanguage.Chinese, "CN", "[退出] [取消]", "这是"),
			(SystemLanguage.Chinese, "HK", "[離開] [關閉]", "這是"),
			(SystemLanguage.Chinese, "TW", "[離開] [關閉]", "這是"),
			(SystemLanguage.Thai, "", "[ออก] [ปิด]", "นี่คือ"),
			(SystemLanguage.Slovenian, "", "[IZHOD] [Opusti]", "To je"),
			(SystemLanguage.French, "CA", "[QUITTER] [Fermer]", "Ceci"),
			(SystemLanguage.Spanish, "MX", "[QUIT] [Dismiss]", "This") })
		{
			Engine.Reset();
			Application.systemLanguage = language;
			PlayerPrefs.SetString("CountryCode", code);
			Make<AndroidController>("Android");
			Input.keys.Add(KeyCode.Escape);
			Engine.Frame();
			Assert.EndsWith(buttons, Last);
			// A second Escape while the alert is up is expected to show no second dialog.
			Input.keys.Add(KeyCode.Escape);
			Engine.Frame();
			Assert.Single(EtceteraAndroid.shown);
			Assert.StartsWith(mail, Make<settingsBarController>("Bar").emailMessage);
		}
	}

	[Fact]
	public void ToolbarSnapshotSharesMailsSavesAndGoesHome()
	{
		Application.systemLanguage = SystemLanguage.Korean;
		Load("AR04");
		// A snapshot shows the progress dialog. Within 2 seconds it fills the snapshot texture at
		// screen height, slides the share panel to its tween target y = 200, and hides the dialog.
		bar.OnSnapShotSender();
		Assert.True(EtceteraAndroid.isProgressDialogShowing);
		Engine.Run(2f);
		Assert.Equal(Screen.height, snapshot.mainTexture.height);
		Assert.Equal(200f, share.transform.localPosition.y);
		Assert.False(EtceteraAndroid.isProgressDialogShowing);

		bar.OnEmail();
		Engine.Run(0.2f);
		// With Korean selected, the mail has an empty recipient and subject, the Korean message,
		// and the screenshot as attachment.
		Assert.Equal("e-mail to \"\" subject \"\": iScienceAR 증강현실 앱에서 보낸 이메일입니다! attachment " + Shot, Last);

		bar.OnDisk();
		Engine.Run(2.2f);
		// Saving is expected to copy the screenshot bytes unchanged as the gallery's only file.
		Assert.Equal(File.ReadAllBytes(Shot), File.ReadAllBytes(Directory.GetFiles(EtceteraAndroid.galleryPath).Single()));
		Assert.False(EtceteraAndroid.isProgressDialogShowing);

		bar.OnHomeMain();
		// From AR04, home waits between 0.9 and 1.1 seconds, then loads ARCameraScene with the
		// progress dialog up; from AR01 it reaches mainMenu by 1.1 seconds.
		Engine.Run(0.9f);
		Assert.Equal("AR04", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("ARCameraScene", Application.loadedLevelName);
		Assert.True(EtceteraAndroid.isProgressDialogShowing);
	}

	[Fact]
	public void ToolbarResetsGoesBackAndAlertsAMissingShot()
	{
		Load("AR04");
		bar.OnDisk();
		Engine.Run(2.2f);
		// Saving with no screenshot taken yet shows an error alert and leaves no progress dialog
		// up.
		Assert.Equal("alert \"Error!\": Something went wrong, please try again [Dismiss]", EtceteraAndroid.shown[1]);
		Assert.False(EtceteraAndroid.isProgressDialogShowing);

		bar.OnReset();
		Engine.Frame();
		// Reset loaded AR04 again as the second build. Escape from it then goes to ARCameraScene,
		// while Escape from AR05 goes to mainMenu on Android and is ignored on iPhone.
		Assert.Equal(2, built);
		Input.keys.Add(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal("ARCameraScene", Application.loadedLevelName);

		Load("AR01");
		bar.OnHomeMain();
		Engine.Run(1.1f);
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Load("AR05");
		Application.platform = RuntimePlatform.IPhonePlayer;
		Input.keys.Add(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal("AR05", Application.loadedLevelName);
		Application.platform = RuntimePlatform.Android;
		Input.keys.Add(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal("mainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void SettingsCameraCapturesOnceIntoTheGallery()
	{
		settingsController s = null;
		Camera gui = null;
		Engine.BuildLevel = level => { built++; gui = Make<Camera>("Camera"); s = Make<settingsController>("Settings"); };
		Application.LoadLevel("Settings");
		Engine.Frame();
		Engine.Frame();
		int logs = 0;
		Application.logMessageReceived += (m, t, l) => logs++;
		// Two OnCamera calls are expected to give one capture: one log message and one gallery
		// file. The GUI camera is off during the capture and back on by 2.6 seconds.
		s.OnCamera();
		s.OnCamera();
		Assert.False(gui.enabled);
		Engine.Run(2.6f);
		Assert.True(gui.enabled);
		Engine.Run(1f);
		Assert.Equal(1, logs);
		// The gallery file has the same bytes as iScience.png in persistentDataPath.
		Assert.Equal(File.ReadAllBytes(Application.persistentDataPath + "/iScience.png"), File.ReadAllBytes(Directory.GetFiles(EtceteraAndroid.galleryPath).Single()));
		s.OnReset();
		Engine.Frame();
		Assert.Equal(2, built);
		s.OnHome();
		Engine.Frame();
		Assert.Equal("mainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void SceneLoadersWaitTheirTimersAndZLoaderLoadsOnNext()
	{
		// sceneLoader shows the progress dialog and loads only after its 2-second timer, not by
		// 1.9 seconds; sceneLoaderAR waits its 1 second the same way.
		Scene<sceneLoader>("Loader", l => { l.sceneName = "mainMenu"; l.timer = 2; });
		Engine.Frame();
		Assert.True(EtceteraAndroid.isProgressDialogShowing);
		Engine.Run(1.9f);
		Assert.Equal("", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("mainMenu", Application.loadedLevelName);

		Scene<sceneLoaderAR>("LoaderAR", l => { l.sceneName = "ARCameraScene"; l.timer = 1; });
		Engine.Run(0.9f);
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("ARCameraScene", Application.loadedLevelName);

		var next = Scene<Z_SceneLoader>("Next", z => z.sceneToLoad = "AR01");
		// Z_SceneLoader loads on OnNext and leaves the progress dialog hidden, which is checked
		// before the call.
		Assert.False(EtceteraAndroid.isProgressDialogShowing);
		next.OnNext();
		Engine.Frame();
		Assert.Equal("AR01", Application.loadedLevelName);
	}

	[Fact]
	public void CountryButtonPicksTheStoreSite()
	{
		foreach (var (code, language, site) in new[] {
			("CA", SystemLanguage.English, "ca"),
			("CA", SystemLanguage.French, "fr-ca"),
			("NZ", SystemLanguage.English, "au"),
			("XX", SystemLanguage.English, "http://www.publisher.example/products/iscience") })
		{
			// The clicked object's name is the country code. CA picks the Canadian or French
			// Canadian site by language, NZ picks the Australian one, and an unlisted code gets
			// the default store address.
			Make<Z_LocalasationManager>(code).SendMessage("OnClick");
			Application.systemLanguage = language;
			var w = Scene<websiteSelection>("Store", s => { s.CanadianSite = "ca"; s.FrenchCanadianSite = "fr-ca"; s.AustralianSite = "au"; });
			Engine.Frame();
			Assert.Equal(site, w.site);
		}
	}

	[Fact]
	public void ScreenWidthPicksTheAtlas()
	{
		// Widths up to 480 expect the SD atlas, 481 through 1000 the HD atlas, and 1137 and wider
		// the SHD atlas.
		foreach (var (width, atlas) in new[] { (480, "SD"), (481, "HD"), (1000, "HD"), (1137, "SHD"), (2048, "SHD"), (4096, "SHD") })
		{
			Screen.width = width;
			var r = Scene<ResolutionSwitchController>("Switch", c =>
			{
				c.ReferenceAtlas = Make<UIAtlas>("Reference");
				c.SDAtlasName = "iScienceSD";
				c.HDAtlasName = "iScienceHD";
				c.SHDAtlasName = "iScienceSHD";
			});
			Assert.Equal("iScience" + atlas, r.ReferenceAtlas.replacement.name);
		}
	}

	[Fact]
	public void ReporterGUIDrawsTheLoggedLines()
	{
		Make<Reporter>("Console").gameObject.AddComponent<ReporterGUI>();
		Debug.Log("first");
		Debug.LogWarning("second");
		Engine.Frame();
		// The log and the warning are expected as GUI.screen entries in logging order.
		Assert.Equal(new[] { "first", "second" }, GUI.screen.Select(c => c.text));
	}
}
