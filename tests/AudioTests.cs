/*
 * Tests of the audio library run on the engine clock: each test starts plays, advances time with
 * Engine.Run or Engine.Frame, and checks which sounds started, which plays ended and the players'
 * volumes and positions. The constructor captures console output in log and subscribes End, so
 * every finished play is appended to ends as its id and name; Dispose undoes both in reverse
 * order. Heard reads the captured play lines and clears the log, so each call returns only the
 * clips started since the previous one. Obj finds a player by play id, and Players counts players
 * so a test can hand out every one of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The audio library on its shipped clips: Music1, Music2 (1 s, Music), Jingle (0.75 s),
/// FxClick, FxBoom, FxWalk (0.5 s, Fx). What sounds is read from the AudioSources' play lines.</summary>
public class AudioTests : EngineTest, IDisposable
{
	/// <summary>
	/// Kept so Dispose can put the real console back.
	/// </summary>
	readonly TextWriter stdout = Console.Out;
	readonly StringWriter log = new StringWriter();
	readonly List<string> ends = new List<string>();

	public AudioTests()
	{
		Console.SetOut(log);
		AudioLogic.onPlayEnd += End;
	}

	void IDisposable.Dispose()
	{
		// The event is static, so the handler is removed first; otherwise later tests would still
		// append to this instance's list.
		AudioLogic.onPlayEnd -= End;
		Console.SetOut(stdout);
		Dispose();
	}

	void End(int id, string what) { ends.Add(id + " " + what); }

	/// <summary>The clips started since the last call.</summary>
	List<string> Heard()
	{
		// Only lines starting with "[audio]" count; the clip name is the text after the last
		// space, trimmed so a trailing carriage return is dropped.
		var plays = log.ToString().Split('\n').Where(l => l.StartsWith("[audio]")).Select(l => l.Substring(l.LastIndexOf(' ') + 1).Trim()).ToList();
		// Clearing drops all captured text, not only play lines, so a test that searches log must
		// do so before its next Heard call.
		log.GetStringBuilder().Clear();
		return plays;
	}

	/// <summary>
	/// First throws when no player carries the id, for example id 0 from a refused play.
	/// </summary>
	static AudioObj Obj(int id) { return Engine.Objects.Select(g => g.GetComponent<AudioObj>()).First(o => o != null && o.id == id); }

	static int Players() { return Engine.Objects.Count(g => g.GetComponent<AudioObj>() != null); }

	[Fact]
	public void PlayByNameSoundsEndsAndIsControlled()
	{
		int id = AudioLogic.Play("FxClick", 0f, false);
		Assert.NotEqual(0, id);
		Assert.Equal(0, AudioLogic.Play("Nope", 0f, false));
		Assert.Equal(new[] { "FxClick" }, Heard());
		Assert.True(AudioLogic.IsPlaying(id));
		// 0.6 s covers FxClick's 0.5 s length, so its end has been reported.
		Engine.Run(0.6f);
		Assert.Equal(new[] { id + " FxClick" }, ends);
		Assert.False(AudioLogic.IsPlaying(id));

		var emitter = new GameObject("Emitter").transform;
		int m = AudioLogic.Play("Music1", emitter, 0f, true);
		emitter.position = new Vector3(5, 0, 0);
		// Two seconds exceed Music1's 1 s length, so only looping keeps it playing, and the player
		// has followed the emitter to x 5.
		Engine.Run(2f);
		Assert.Equal(emitter.position, Obj(m).transform.position);
		Assert.True(AudioLogic.IsPlaying(m));
		AudioLogic.Pause("Music1");
		float t = Obj(m).audio.time;
		Engine.Run(0.5f);
		Assert.Equal(t, Obj(m).audio.time);
		AudioLogic.UnPause("Music1");
		Engine.Frame();
		Assert.True(Obj(m).audio.time > t);
		int p = AudioLogic.Play("FxBoom", new Vector3(1, 2, 3), 0f, true);
		Assert.Equal(new Vector3(1, 2, 3), Obj(p).transform.position);
		AudioLogic.StopChannel(Channel.Music);
		AudioLogic.Stop(p);
		Engine.Frame();
		// Skip(1) leaves out the FxClick end; the channel stop is reported before the stop by id.
		Assert.Equal(new[] { m + " Music1", p + " FxBoom" }, ends.Skip(1));
	}

	[Fact]
	public void PlayerReusedAfterFollowingPlaysAtItsPosition()
	{
		var emitter = new GameObject("Emitter").transform;
		emitter.position = new Vector3(8, 8, 8);
		// This player follows the emitter at (8, 8, 8) until its clip ends.
		AudioObj player = Obj(AudioLogic.Play("FxClick", emitter, 0f, false));
		Engine.Run(0.6f);
		// One play for each player there is, so every free one, the follower too, is reused.
		int players = Players();
		List<AudioObj> booms = Enumerable.Range(0, players).Select(_ => Obj(AudioLogic.Play("FxBoom", new Vector3(1, 1, 1), 0f, true))).ToList();
		Engine.Frame();
		Assert.Contains(player, booms);
		Assert.All(booms, b => Assert.Equal(new Vector3(1, 1, 1), b.transform.position));
	}

	[Fact]
	public void ChannelVolumesScaleNewAndPlayingSources()
	{
		AudioLogic.Instance.SoundVolume = 0f;
		int mu = AudioLogic.Play("Music1", 0f, true);
		// Sound volume 0 leaves the music play at full volume.
		Assert.Equal(1f, Obj(mu).audio.volume);
		AudioLogic.Instance.SoundVolume = 0.5f;
		int fx = AudioLogic.Play("FxClick", 0f, true);
		AudioLogic.Instance.Volume = 0.5f;
		AudioLogic.Instance.MusicVolume = 2f;
		// Fx volume is master times sound volume, 0.5 × 0.5 = 0.25, applied to a source already
		// playing.
		Assert.Equal(0.25f, Obj(fx).audio.volume);
		// Music volume 2 acts as 1 here: 0.5 × 1 = 0.5.
		Assert.Equal(0.5f, Obj(mu).audio.volume);
		Assert.True(AudioLogic.SetPlayingVolume(fx, 0.8f));
		// The per-play volume multiplies in: 0.8 × 0.5 × 0.5 = 0.2.
		Assert.Equal(0.2f, Obj(fx).audio.volume, 4);
		Assert.True(AudioLogic.SetAudioSource(mu, new AudioSet { volume = 0.5f, channel = Channel.Music, pitch = 12f }));
		Assert.Equal(0.25f, Obj(mu).audio.volume);
		// The set's volume gives 0.5 × 0.5 = 0.25, and pitch 12 comes out as 2.
		Assert.Equal(2f, Obj(mu).audio.pitch);
		Assert.False(AudioLogic.SetPlayingVolume(999, 1f));
	}

	[Fact]
	public void PlayCappedRefusesPastTheCapUntilOneEnds()
	{
		// The cap counts the clip's current plays across all overloads, so the third FxClick is
		// refused with 0, and a cap of 0 refuses any play.
		Assert.NotEqual(0, AudioLogic.PlayCapped(2, "FxClick", 0f, false));
		Assert.NotEqual(0, AudioLogic.PlayCapped(2, "FxClick", Vector3.zero, 0f, false));
		Assert.Equal(0, AudioLogic.PlayCapped(2, "FxClick", 0f, false));
		Assert.Equal(0, AudioLogic.PlayCapped(0, "FxBoom", 0f, false));
		Engine.Run(0.6f);
		// Once both 0.5 s clicks have ended, the count is back under the cap.
		Assert.NotEqual(0, AudioLogic.PlayCapped(2, "FxClick", new GameObject().transform, 0f, false));
	}

	[Fact]
	public void PausedChannelPausesNewPlaysAndDelayedPlayWaits()
	{
		AudioLogic.PauseChannel(Channel.Fx);
		int fx = AudioLogic.Play("FxClick", 0f, false), mu = AudioLogic.Play("Music1", 0f, false);
		Assert.False(Obj(fx).audio.isPlaying);
		Engine.Run(1.1f);
		// After 1.1 s only the 1 s Music1 has ended; the paused click has not advanced.
		Assert.Equal(new[] { mu + " Music1" }, ends);
		AudioLogic.UnPauseAllAudio();
		Engine.Run(0.6f);
		Assert.Equal(fx + " FxClick", ends.Last());

		mu = AudioLogic.Play("Music2", 0f, true);
		fx = AudioLogic.Play("FxBoom", 0f, true);
		AudioLogic.PauseAllAudio(true);
		// With true, music keeps playing while the Fx play is paused.
		Assert.True(Obj(mu).audio.isPlaying);
		Assert.Equal(AudioState.pause, Obj(fx).State);
		AudioLogic.UnPauseAllAudio();
		Assert.True(Obj(fx).audio.isPlaying);

		int d = AudioLogic.PlayDelayed(0.5f, "FxWalk", 0f, false);
		Engine.Run(0.4f);
		// Against the 0.5 s delay: silent at 0.4 s, playing at 0.6 s.
		Assert.False(Obj(d).audio.isPlaying);
		Engine.Run(0.2f);
		Assert.True(Obj(d).audio.isPlaying);
	}

	[Fact]
	public void PlaylistsByPrefixAndByListPlayInOrderAndStop()
	{
		AudioPlaylist fxs = AudioLogic.CreatePlaylist("Fxs", "Fx");
		// The prefix gathers every clip whose name starts with "Fx", in library order.
		Assert.Equal("[AudioPlaylist Fxs : \n FxClick FxBoom FxWalk ]", fxs.ToString());
		Assert.Same(fxs, AudioLogic.GetPlaylist("Fxs"));
		Heard();
		int id = AudioLogic.Play("Fxs", 0f, false);
		Engine.Run(1.9f);
		// Each track lasts 0.5 s, so starts at 0, 0.5, 1.0 and 1.5 s fit in 1.9 s, the fourth
		// wrapping back to FxClick.
		Assert.Equal(new[] { "FxClick", "FxBoom", "FxWalk", "FxClick" }, Heard());
		AudioLogic.Stop(id);
		Engine.Frame();
		// A playlist play's end is reported under the playlist's name.
		Assert.Equal(new[] { id + " Fxs" }, ends);

		AudioPlaylist seq = AudioLogic.CreatePlaylist("Seq", new List<string> { "Jingle", "Music2", "Nope" });
		// Moving track 0 to 1 gives Music2, Jingle, Nope.
		seq.Move(0, 1);
		seq.option = PlaylistOption.onceContinuous;
		id = AudioLogic.Play("Seq", 0f, false);
		Engine.Run(2.5f);
		// Nope is skipped, and 1 s plus 0.75 s ends the single pass well inside 2.5 s.
		Assert.Equal(new[] { "Music2", "Jingle" }, Heard());
		Assert.Equal(id + " Seq", ends.Last());
		// A name already taken by a clip, or a prefix matching no clip, yields no playlist.
		Assert.Null(AudioLogic.CreatePlaylist("FxClick", "Fx"));
		Assert.Null(AudioLogic.CreatePlaylist("None", "Zz"));

		AudioLogic.CreatePlaylist("Ghosts", new List<string> { "Nope" });
		Assert.Equal(0, AudioLogic.Play("Ghosts", 0f, false));
		int click = AudioLogic.Play("FxClick", 0f, false);
		Assert.Equal(click, AudioLogic.IsPlaying("FxClick"));
		AudioLogic.Stop("FxClick");
		Engine.Frame();
		Assert.Equal(click + " FxClick", ends.Last());
		ends.Clear();
		int players = Players();
		for (int i = 0; i < players; i++) AudioLogic.Play("FxBoom", 0f, false);
		Engine.Run(0.6f);
		// Every player finished an FxBoom, so none was still held by the stopped plays.
		Assert.Equal(Enumerable.Repeat("FxBoom", players), ends.Select(e => e.Split(' ')[1]));
	}

	List<string> PlayList(PlaylistOption option, int startTrack, float seconds, bool ended, bool loop = false)
	{
		// The track lengths are 0.5 s, 0.75 s and 0.5 s.
		AudioPlaylist list = AudioLogic.CreatePlaylist("L", new List<string> { "FxBoom", "Jingle", "FxClick" });
		list.option = option;
		list.startTrack = startTrack;
		Heard();
		int id = AudioLogic.Play("L", 0f, loop);
		Engine.Run(seconds);
		Assert.Equal(ended, !AudioLogic.IsPlaying(id));
		AudioLogic.Stop(id);
		Engine.Frame();
		return Heard();
	}

	[Fact]
	public void PlaylistOptionsGiveTheTrackOrder()
	{
		// From track 1: Jingle to 0.75 s, FxClick to 1.25 s, FxBoom to 1.75 s, then Jingle again.
		Assert.Equal(new[] { "Jingle", "FxClick", "FxBoom", "Jingle" }, PlayList(PlaylistOption.continuous, 1, 1.9f, false));
		// startTrack 5, beyond the three tracks, starts at FxClick, and one pass of 1.75 s is over
		// before 3 s.
		Assert.Equal(new[] { "FxClick", "FxBoom", "Jingle" }, PlayList(PlaylistOption.onceContinuous, 5, 3f, true));
		Assert.Equal(new[] { "FxClick" }, PlayList(PlaylistOption.singleTrack, 5, 2f, true));
		// Random order makes the tracks unknown, so only the number of starts is checked.
		Assert.Single(PlayList(PlaylistOption.onceRandom, 0, 2f, true));
		Assert.InRange(PlayList(PlaylistOption.continuousRandom, 0, 2f, false).Count, 3, 5);
		// Looping repeats the pass: it ends at 1.75 s and FxClick restarts before 2.2 s.
		Assert.Equal(new[] { "FxClick", "FxBoom", "Jingle", "FxClick" }, PlayList(PlaylistOption.onceContinuous, 5, 2.2f, false, true));
		// A looped single track restarts at 0, 0.5 and 1.0 s.
		Assert.Equal(new[] { "FxClick", "FxClick", "FxClick" }, PlayList(PlaylistOption.singleTrack, 5, 1.2f, false, true));
		Assert.InRange(PlayList(PlaylistOption.onceRandom, 0, 2f, false, true).Count, 3, 5);
	}

	[Fact]
	public void CrossFadeFadesOneOutAndTheOtherIn()
	{
		int a = AudioLogic.Play("Music1", 0f, true);
		Engine.Run(0.2f);
		int b = AudioLogic.CrossFade(a, "Music2", 0.5f, true);
		Engine.Run(0.25f);
		// A quarter second into the half-second fade, both volumes are near 0.5.
		Assert.InRange(Obj(a).audio.volume, 0.4f, 0.6f);
		Assert.InRange(Obj(b).audio.volume, 0.4f, 0.6f);
		Engine.Run(0.4f);
		Assert.Equal(new[] { a + " Music1" }, ends);
		Assert.Equal(1f, Obj(b).audio.volume);
		// Fading out by name, the 0.3 s fade ends Music2 within 0.4 s while the new Music1 play
		// goes on.
		int c = AudioLogic.CrossFade("Music2", "Music1", 0.3f, false);
		Engine.Run(0.4f);
		Assert.Equal(b + " Music2", ends.Last());
		Assert.True(AudioLogic.IsPlaying(c));
	}

	[Fact]
	public void FadesToSilenceEndInAStop()
	{
		int id = AudioLogic.Play("Music1", 0f, true);
		Assert.True(AudioLogic.FadeVolume(id, 0.5f, 0.2f));
		Engine.Run(0.3f);
		// The fade lands exactly on its target once its 0.2 s are over.
		Assert.Equal(0.5f, Obj(id).audio.volume);
		Assert.True(AudioLogic.FadeVolume("Music1", 0f, 0.2f));
		Engine.Run(0.3f);
		// Fading to 0 stops the play, so its end is reported, and a finished play cannot be faded.
		Assert.Equal(new[] { id + " Music1" }, ends);
		Assert.False(AudioLogic.FadeVolume(id, 1f, 1f));

		id = AudioLogic.Play("Music2", 0f, true);
		AudioLogic.Stop("Music2", 0.4f);
		Engine.Run(0.2f);
		// Halfway through the 0.4 s fading stop the volume is near 0.5.
		Assert.InRange(Obj(id).audio.volume, 0.4f, 0.6f);
		Engine.Run(0.3f);
		Assert.Equal(id + " Music2", ends.Last());

		// A fading stop that comes as the clip ends leaves its player free of that fade.
		AudioObj player = Obj(AudioLogic.Play("FxClick", 0f, false));
		// One frame of 0.5 s brings the click to its end.
		Engine.Frame(0.5f);
		AudioLogic.Stop(player.id, 0.3f);
		Engine.Run(0.1f);
		int players = Players();
		// Reusing every player gives the freed one a new looping play, and player.id then holds
		// that play's id.
		for (int i = 0; i < players; i++) AudioLogic.Play("Music1", 0f, true);
		Engine.Run(0.5f);
		// 0.5 s outlasts the 0.3 s fade, yet the new play goes on.
		Assert.True(AudioLogic.IsPlaying(player.id));
		AudioLogic.Stop(player.id, 0.4f);
		Engine.Run(0.2f);
		Assert.InRange(player.audio.volume, 0.4f, 0.6f);
	}

	[Fact]
	public void LoadingTheLibraryReplacesTheClips()
	{
		// An empty library, applied by Init, knows no clips.
		AudioLogic.Instance.clipsLibrary = ScriptableObject.CreateInstance<ClipsLibrary>();
		AudioLogic.Instance.Init();
		Assert.Equal(0, AudioLogic.Play("FxClick", 0f, false));
		Assert.True(AudioLogic.LoadClipsLibraryFromResources("AudioLogicLibrary"));
		Assert.NotEqual(0, AudioLogic.Play("FxClick", 0f, false));
		// A missing resource returns false and leaves the loaded library in use, so Music1 still
		// plays.
		Assert.False(AudioLogic.LoadClipsLibraryFromResources("Missing"));
		Assert.NotEqual(0, AudioLogic.Play("Music1", 0f, false));
		Assert.Equal(new[] { "FxClick", "Music1" }, Heard());

		string[] profile = AudioLogicUtility.Utility.Profile().Split('\n');
		Assert.Equal(5, profile.Length);
		// Each of the five profile lines reads "name: value" with a nonnegative number.
		Assert.All(profile, l => Assert.True(long.Parse(l.Split(": ")[1]) >= 0));

		var lib = (ClipsLibrary)Resources.Load("AudioLogicLibrary");
		Assert.Equal("FxClick1", lib.CheckUniqueClipName("FxClick"));
		lib.playlistList.Add(new AudioPlaylist("Mix", new List<ClipAudio> { lib.clipsList[0], ScriptableObject.CreateInstance<ClipAudio>(), lib.clipsList[1] }));
		lib.CheckPlaylistIntegrity();
		// The integrity check drops the blank clip instance, leaving the two library clips.
		Assert.Equal(new[] { "Music1", "Music2" }, lib.playlistList[0].playlist.Select(c => c.clipName));
	}

	[Fact]
	public void LibraryNameChecksCountTakenNames()
	{
		var lib = ScriptableObject.CreateInstance<ClipsLibrary>();
		var clip = ScriptableObject.CreateInstance<ClipAudio>();
		clip.clipName = "Boom";
		lib.clipsList.Add(clip);
		lib.playlistList.Add(new AudioPlaylist("Mix"));
		// Names clash across both lists: a clip named like the playlist gets a suffix.
		Assert.Equal("Mix1", lib.CheckUniqueClipName("Mix"));
		// These strings record the results as the checks give them: Mix stays free as a playlist
		// name, Boom and the empty name get 2 and 3, and a second Mix playlist makes the suffix 4.
		Assert.Equal("Mix", lib.CheckUniquePlaylistName("Mix"));
		Assert.Equal("Boom2", lib.CheckUniquePlaylistName("Boom"));
		Assert.Equal("3", lib.CheckUniqueClipName(""));
		Assert.Equal("Free", lib.CheckUniqueClipName("Free"));
		lib.playlistList.Add(new AudioPlaylist("Mix"));
		Assert.Equal("Mix4", lib.CheckUniquePlaylistName("Mix"));
	}

	[Fact]
	public void TestScreenDrivesTheLibrary()
	{
		var cube = new GameObject("Cube");
		cube.transform.position = new Vector3(2, 0, 0);
		Scene<TestAudioLogic>("Screen", t =>
		{
			t.music1 = "Music1"; t.music2 = "Music2"; t.fx1 = "FxClick"; t.fx2 = "FxBoom"; t.jingle = "Jingle"; t.walkLoop = "FxWalk";
			t.cube = cube;
		});
		// One frame draws the screen so its buttons can be clicked.
		Engine.Frame();
		Press("PlayMusic1");
		int m1 = AudioLogic.IsPlaying("Music1");
		Assert.NotEqual(0, m1);
		Press("CrossFade Music1 to Music2");
		Assert.NotEqual(0, AudioLogic.IsPlaying("Music2"));
		Engine.Run(1.1f);
		// Music1's end is logged within 1.1 s of the crossfade's start.
		Assert.Contains("PlayID:" + m1 + " Music1 finish to play.", log.ToString());

		GUI.Click("textfield");
		Input.inputString = "FxBoom";
		Engine.Frame();
		Press("PLAY");
		int fx = AudioLogic.IsPlaying("FxBoom");
		Press("CreatePlaylist (name,list)");
		// The typed name FxBoom is what PLAY played, and that play sits at the cube's position.
		Assert.Equal(cube.transform.position, Obj(fx).transform.position);
		Assert.Equal("[AudioPlaylist Testlist : \n FxBoom Jingle FxClick FxWalk ]", AudioLogic.GetPlaylist("Testlist").ToString());
		Press("CreatePlaylist(name,prefix)");
		Press("Play playlist Prefix");
		Press("Play playlist Testlist");
		int prefix = AudioLogic.IsPlaying("Prefix");
		Assert.NotEqual(0, prefix);
		Assert.NotEqual(0, AudioLogic.IsPlaying("Testlist"));
		Press("StopAllAudio");
		Engine.Frame();
		Assert.Equal(0, AudioLogic.IsPlaying("Testlist") + AudioLogic.IsPlaying("FxBoom"));
		Assert.Contains("PlayID:" + prefix + " Prefix finish to play.", log.ToString());
		Press("Load Resources AudioLogic library");
		// Loading prints a memory report.
		Assert.Contains("************After Loading: \nMonoHeapSize: ", log.ToString());
	}

	static void Press(string label)
	{
		// The click must hit a control on the screen; the following frame lets the screen act on
		// it.
		Assert.True(GUI.Click(label));
		Engine.Frame();
	}

	[Fact]
	public void EventTriggerPlaysOnItsEventsAndWaits()
	{
		var hand = Make<BoxCollider>("Hand");
		var ball = Make<Rigidbody>("Ball");
		ball.mass = 2f;
		// Both are on layer 8, the only layer in the reaction mask 1 << 8.
		hand.gameObject.layer = ball.gameObject.layer = 8;
		var trigger = Scene<AudioEventTrigger>("Trigger", t =>
		{
			t.reactionLayer = 1 << 8;
			t.onStart = true; t.startEvent = new AudioEvent { clipName = "FxClick" };
			t.onEnable = true; t.enableEvent = new AudioEvent { clipName = "FxBoom" };
			t.onCollisionEnter = true; t.collisionEnterEvent = new AudioEvent { clipName = "FxWalk", emitSoundAt = AudioEmitterOption.HitPosition };
			t.hitPowerTriggerLimit = 5f;
			t.onTriggerEnter = true; t.triggerEnterEvent = new AudioEvent { clipName = "Jingle" };
			t.onTriggerExit = true; t.triggerExitEvent = new AudioEvent();
			t.waitBeforePlayAgain = 0.5f;
		});
		Engine.Frame();
		// Activation plays the enable event before the start event.
		Assert.Equal(new[] { "FxBoom", "FxClick" }, Heard());
		Func<float, Collision> hit = v => new Collision { rigidbody = ball, relativeVelocity = new Vector3(0, -v, 0), contacts = new[] { new ContactPoint { point = new Vector3(1, 2, 3), normal = Vector3.up } } };
		trigger.SendMessage("OnCollisionEnter", hit(3f));
		trigger.SendMessage("OnTriggerEnter", hand);
		// Within 0.5 s of those plays, the wait blocks both the collision and the trigger entry.
		Assert.Empty(Heard());
		Engine.Run(0.6f);
		// With mass 2, speed 2.5 does not clear the hit power limit of 5, while speed 3 does.
		trigger.SendMessage("OnCollisionEnter", hit(2.5f));
		Assert.Empty(Heard());
		trigger.SendMessage("OnCollisionEnter", hit(3f));
		Assert.Equal(new[] { "FxWalk" }, Heard());
		// HitPosition plays at the first contact point.
		Assert.Equal(new Vector3(1, 2, 3), Obj(AudioLogic.IsPlaying("FxWalk")).transform.position);
		Engine.Run(0.6f);
		trigger.SendMessage("OnTriggerExit", hand);
		// The exit event has no clip name, and its failed play is logged.
		Assert.Contains("clipName cannot be played", log.ToString());
		ball.gameObject.layer = 0;
		// The ball's collider, now on layer 0, is outside the mask and ignored; the hand then
		// plays Jingle at once, so the failed exit play started no wait.
		trigger.SendMessage("OnTriggerEnter", ball.gameObject.AddComponent<BoxCollider>());
		trigger.SendMessage("OnTriggerEnter", hand);
		Assert.Equal(new[] { "Jingle" }, Heard());
	}

	[Fact]
	public void EventTriggerHearsFloorHitsAndExitsAndPlaysAgainAfterReactivation()
	{
		var floor = Make<BoxCollider>("Floor");
		var trigger = Scene<AudioEventTrigger>("Ball", t =>
		{
			t.gameObject.AddComponent<Rigidbody>().mass = 2f;
			t.transform.position = new Vector3(4, 0, 0);
			t.reactionLayer = 1;
			t.onCollisionEnter = true; t.collisionEnterEvent = new AudioEvent { clipName = "FxWalk" };
			t.onCollisionExit = true; t.collisionExitEvent = new AudioEvent { clipName = "FxClick", emitSoundAt = AudioEmitterOption.HitPosition };
			t.waitBeforePlayAgain = 0.5f;
		});
		// The landing carries a collider but no rigidbody, and the floor's layer 0 is in mask 1.
		var landing = new Collision { collider = floor, relativeVelocity = new Vector3(0, -3, 0), contacts = new[] { new ContactPoint { normal = Vector3.up } } };
		trigger.SendMessage("OnCollisionEnter", landing);
		Assert.Equal(new[] { "FxWalk" }, Heard());
		Engine.Run(0.6f);
		trigger.SendMessage("OnCollisionExit", new Collision { collider = floor, relativeVelocity = new Vector3(0, 3, 0) });
		Assert.Equal(new[] { "FxClick" }, Heard());
		// The exit has no contacts, so HitPosition falls back to the trigger's position.
		Assert.Equal(trigger.transform.position, Obj(AudioLogic.IsPlaying("FxClick")).transform.position);

		trigger.gameObject.SetActive(false);
		Engine.Frame();
		trigger.gameObject.SetActive(true);
		Engine.Run(0.6f);
		// After reactivation and the wait, the same landing plays again.
		trigger.SendMessage("OnCollisionEnter", landing);
		Assert.Equal(new[] { "FxWalk" }, Heard());
	}

	[Fact]
	public void CappedCollisionPlaysSoundAtTheBranchEmitter()
	{
		var ball = Make<Rigidbody>("Ball");
		ball.transform.position = new Vector3(9, 0, 0);
		var collision = new Collision { rigidbody = ball, relativeVelocity = new Vector3(0, -5, 0), contacts = new[] { new ContactPoint { point = new Vector3(1, 2, 3), normal = Vector3.up } } };
		var trigger = Scene<AudioEventTrigger>("Trigger", t =>
		{
			t.transform.position = new Vector3(4, 0, 0);
			t.reactionLayer = 1;
			t.onCollisionEnter = true;
			t.collisionEnterEvent = new AudioEvent { clipName = "FxWalk", emitSoundAt = AudioEmitterOption.FollowThis, maxCapped = 2 };
		});
		Engine.Frame();
		trigger.SendMessage("OnCollisionEnter", collision);
		Engine.Frame();
		// FollowThis plays at the trigger's (4, 0, 0), not at the ball's (9, 0, 0) or the contact
		// point.
		Assert.Equal(trigger.transform.position, Obj(AudioLogic.IsPlaying("FxWalk")).transform.position);
		Engine.Run(1.1f);
		// After 1.1 s the first FxWalk is over, and HitPosition moves the next play to the contact
		// point.
		trigger.collisionEnterEvent.emitSoundAt = AudioEmitterOption.HitPosition;
		trigger.SendMessage("OnCollisionEnter", collision);
		Engine.Frame();
		Assert.Equal(new Vector3(1, 2, 3), Obj(AudioLogic.IsPlaying("FxWalk")).transform.position);
	}
}
