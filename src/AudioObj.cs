/*
 * Plays one clip or one playlist on its AudioSource for the AudioLogic system, which it joins and
 * leaves as the component is enabled and disabled. Public calls such as Play, PlayPlaylist, Fade,
 * Stop and Pause only set fields and state. Update then runs a small state machine that counts
 * down start delays, follows a target, advances playlists and steps fades, and on stop it raises
 * onPlayEnd and clears the clip and playlist. A stop therefore completes one frame after it is
 * requested.
 */
using UnityEngine;

/// <summary>
/// This script is used for playing audio via AudioLogic
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioObj : MonoBehaviour
{
	#region Delegates
	/// <summary>
	/// Raised from the stop step with the play id and the playlist name, or the clip name when no
	/// playlist was playing.
	/// </summary>
	public delegate void OnPlayEnd(int playId, string whatsEnd);
	public event OnPlayEnd onPlayEnd;
	#endregion

	#region Variables
	private float _defaultVolume;

	[HideInInspector]
	public Channel channel;

	/// <summary>
	/// Keeps the raw volume while the AudioSource gets AudioLogic's normalized value for the
	/// current channel, so channel must be set first, as SetAudioSource does.
	/// </summary>
	public float defaultVolume
	{
		get
		{
			return _defaultVolume;
		}
		set
		{
			_defaultVolume = value;
			this.audio.volume = AudioLogic.Instance.NormalizeVolume(value, channel);
		}
	}
	AudioPlaylist _playlist;
	[HideInInspector]
	public AudioPlaylist playlist
	{
		get
		{
			return _playlist;
		}
	}

	ClipAudio _clip;
	[HideInInspector]
	public ClipAudio clip
	{
		get
		{
			return _clip;
		}
	}

	int _id;
	public int id
	{
		get
		{
			return _id;
		}
	}

	AudioSet _audioSet;
	public AudioSet audioSet
	{
		get
		{
			return _audioSet;
		}
		set
		{
			_audioSet = value;
			SetAudioSource(value);
		}
	}

	AudioState state;
	public AudioState State
	{
		get
		{
			return state;
		}
	}

	bool follow;
	Transform target;
	float timePlaying;
	bool tempLoop;

	float fadeTime;
	float startVolume = 1f;
	bool isFading = false;
	bool isStopping = false;

	// Playlist
	bool isPlaylistPlaying = false;
	// A looping playlist starts over where its option would end it.
	bool playlistLoop;
	public float PlayingTime
	{
		get
		{
			return timePlaying;
		}
	}

	/// <summary>
	/// Index of the track now playing; PlayPlaylist sets it one below the start track so that the
	/// first advance lands on it.
	/// </summary>
	int playingNowIndex;
	/// <summary>
	/// Counts arrivals at the start track in onceContinuous mode.
	/// </summary>
	int continuousPlayCounter;
	bool isFirstPlay = true;
	/// <summary>
	/// One instance made in Awake and reused: reset when play ends, filled from a caller's override
	/// in PlayPlaylist, and given each faded volume so later tracks keep the faded level.
	/// </summary>
	AudioSet playlistAudioSetOverride;

	float delay;
	bool isDelayEnabled = false;

	/// <summary>
	/// Fade progress from 0 to 1; the volume is lerped from startVolume to targetVol by it.
	/// </summary>
	float t;
	float targetVol;
	#endregion

	#region Unity functions
	void Awake()
	{
		state = AudioState.none;
		playlistAudioSetOverride = new AudioSet();
	}

	void Update()
	{
		switch (state)
		{
			// Reached after Stop() or when a clip that does not loop ends; it runs once and then
			// leaves the state at none.
			case AudioState.stop:
				{
					this.audio.Stop();

					if (tempLoop)
						tempLoop = false;

					state = AudioState.none;
					// A fade that the clip's own end cut short ends with it, so the player's next
					// play does not carry it on.
					isFading = false;
					isStopping = false;

					if (playlist != null)
					{
						if (onPlayEnd != null)
							onPlayEnd(_id, playlist.playlistName);
					}
					else
					{
						if (onPlayEnd != null)
							onPlayEnd(_id, clip.clipName);
					}

					_clip = null;
					this.audio.clip = null;
					playlistAudioSetOverride.Reset();
					_playlist = null;
				} break;
			case AudioState.pause:
				{
				} break;
			case AudioState.playing:
				{
					// While a delay counts down the source stays paused; at zero the object moves
					// to its target, if it has one, and starts playing.
					if (isDelayEnabled)
					{
						delay -= Time.deltaTime;

						if (delay <= 0f)
						{
							isDelayEnabled = false;
							delay = 0f;

							if (follow)
							{
								if (target != null)
								{
									transform.position = target.position;
								}
								else
								{
									StopFollow();
								}
							}

							this.audio.Play();
						}
					}
					else
					{
						if (follow)
						{
							if (target != null)
							{
								transform.position = target.position;
							}
							else
							{
								StopFollow();
							}
						}

						// When the source has finished, a playlist moves on to its next track; a
						// lone clip that does not loop goes to stop.
						if (!this.audio.isPlaying)
						{
							// playlist
							if (_playlist != null)
							{
								_PlayPlaylistTrack();
							}
							else
							{
								if (!this.audio.loop)
									state = AudioState.stop;

								timePlaying = 0f;
							}
						}
						else
						{
							timePlaying += Time.deltaTime;
						}

						// fadeIn,Out
						if (isFading)
						{
							// t grows by frame time over fadeTime: with fadeTime 2 at 50 frames
							// per second that is 0.01 per frame, so 100 frames. A fade that ends
							// at volume 0 stops the player; any other only ends the fade.
							if (t < 1f)
							{
								t += Time.deltaTime / fadeTime;
								defaultVolume = Mathf.Lerp(startVolume, targetVol, t);

								if (playlist != null)
								{
									playlistAudioSetOverride.volume = defaultVolume;
								}
							}
							else
							{
								if (defaultVolume == 0f)
									Stop();
								else
									isFading = false;
							}
						}
					}
				} break;
		}
	}

	void OnDisable()
	{
		Stop();
		AudioLogic.Instance.RemoveObjectFromPool(this);
	}

	void OnEnable()
	{
		AudioLogic.Instance.AddObjectToPool(this);
	}
	#endregion

	/// <summary>
	/// Copies an AudioSet's settings onto the source; loop comes from tempLoop, which is why Play
	/// sets tempLoop before assigning audioSet.
	/// </summary>
	public void SetAudioSource(AudioSet audioSet)
	{
		this.channel = audioSet.channel;
		this.defaultVolume = audioSet.volume;
		this.audio.loop = tempLoop;
		this.audio.pitch = AudioSet.PitchConversion(audioSet.pitch);
		this.audio.rolloffMode = audioSet.rolloffMode;
		this.audio.minDistance = audioSet.minDistance;
		this.audio.dopplerLevel = audioSet.dopplerLevel;
		this.audio.maxDistance = audioSet.maxDistance;
		this.audio.spread = audioSet.spread;
	}

	public void SetVolume(float targetVolume)
	{
		if (_playlist != null)
		{
			playlistAudioSetOverride.volume = targetVolume;
		}

		defaultVolume = targetVolume;
	}

	public void Play(int playId, ClipAudio clip, float fadeInTime, bool loop, AudioSet audioSetOverride = null)
	{
		tempLoop = loop;

		if (audioSetOverride != null)
			audioSet = audioSetOverride;
		else
			audioSet = clip.audioSet;

		_Play(playId, clip, fadeInTime, loop);
	}
	/// <summary>
	/// Play current audio after time t.
	/// </summary>
	/// <param name="t">Time in seconds.</param>
	public void PlayAfter(float t)
	{
		// Delays of 0.01 s or less are ignored and play goes on at once.
		if (t > 0.01f)
		{
			this.audio.Pause();
			isDelayEnabled = true;
			delay = t;
		}
	}

	/// <summary>
	/// Play specified clip.
	/// </summary>
	void _Play(int playId, ClipAudio audioClip, float fadeInTime, bool loop)
	{
		timePlaying = 0f;

		_clip = audioClip;
		this.audio.clip = audioClip.audioClip;
		state = AudioState.playing;
		_id = playId;

		this.audio.Play();

		// A fade already running, such as one a playlist started, keeps the current volume as its
		// start; otherwise the volume drops to 0 and then rises to the set's volume.
		if (fadeInTime > 0f)
		{
			if (isFading == true)
			{
				isFading = false;
			}
			else
			{
				defaultVolume = 0f;
			}

			Fade(audioSet.volume, fadeInTime);
		}
	}

	public bool PlayPlaylist(int playId, AudioPlaylist playlist, bool loop, AudioSet audioSetOverride = null)
	{
		_playlist = playlist;
		_id = playId;
		isPlaylistPlaying = true;
		playlistLoop = loop;

		if (audioSetOverride != null)
		{
			playlistAudioSetOverride.Reset(audioSetOverride);
		}

		continuousPlayCounter = 0;
		// For example, startTrack 2 in a five-track list gives index 1, and the first
		// SelectNextTrack moves it to 2; the random and single-track modes overwrite it.
		playingNowIndex = Mathf.Clamp(playlist.startTrack, 0, playlist.playlist.Count - 1) - 1;
		isFirstPlay = true;

		if (_PlayPlaylistTrack())
			return true;

		// Nothing started, so the player is left as a free one: no playlist and no override.
		_playlist = null;
		playlistAudioSetOverride.Reset();
		return false;
	}

	bool _PlayPlaylistTrack()
	{
		// Only the first track of a run fades in with the playlist's fadeTime. A null entry is
		// logged and, like a finished list, ends the playlist with a fade-out.
		if (SelectNextTrack())
		{
			// play current track in playlist clips list
			if (_playlist.playlist[playingNowIndex] != null)
			{
				if (isFirstPlay)
				{
					Play(_id, _playlist.playlist[playingNowIndex], _playlist.fadeTime, false, playlistAudioSetOverride);
					isFirstPlay = false;
				}
				else
				{
					Play(_id, _playlist.playlist[playingNowIndex], 0, false, playlistAudioSetOverride);
				}

				return true;
			}
			else
			{
				Debug.LogWarning("AudioClip : " + _playlist.playlist[playingNowIndex] + " in playlist: " + _playlist.playlistName + " not exists! Remove it and stop playing");
			}
		}

		// no more track for playing
		StopPlaylist(playlist.fadeTime);

		return false;
	}

	bool SelectNextTrack()
	{
		// Returns false once isPlaylistPlaying has been cleared or when the list is empty, and
		// otherwise sets playingNowIndex for the chosen mode.
		if (isPlaylistPlaying && _playlist != null && _playlist.playlist.Count > 0)
		{
			switch (_playlist.option)
			{
				case PlaylistOption.continuous:
					{
						playingNowIndex++;

						if (playingNowIndex >= _playlist.playlist.Count)
							playingNowIndex = 0;

						return true;
					}
				case PlaylistOption.onceContinuous:
					{
						playingNowIndex++;

						if (playingNowIndex >= _playlist.playlist.Count)
							playingNowIndex = 0;

						// The first arrival at startTrack is the opening track; the second means
						// the list has wrapped, so play ends after every track has played once,
						// unless the playlist loops.
						if (playingNowIndex == Mathf.Clamp(_playlist.startTrack, 0, _playlist.playlist.Count - 1))
						{
							// With three tracks and startTrack 1: index 0 becomes 1 (count 1),
							// then 2, then 0, then 1 again (count 2), so tracks 1, 2 and 0 play
							// and the run ends.
							continuousPlayCounter++;

							if (continuousPlayCounter > 1 && !playlistLoop)
							{
								isPlaylistPlaying = false;
								// Leaves the switch and reaches the return false below.
								break;
							}
						}

						return true;
					}
				case PlaylistOption.continuousRandom:
					{
						// Random.Range with int bounds excludes the upper bound, so every index
						// can come up, including the one just played.
						playingNowIndex = UnityEngine.Random.Range(0, _playlist.playlist.Count);
						return true;
					}
				case PlaylistOption.onceRandom:
					{
						playingNowIndex = UnityEngine.Random.Range(0, _playlist.playlist.Count);
						// Cleared now, unless the playlist loops, so the next call returns false and
						// the playlist ends after this one track.
						isPlaylistPlaying = playlistLoop;
						return true;
					}
				case PlaylistOption.singleTrack:
					{
						playingNowIndex = Mathf.Clamp(_playlist.startTrack, 0, _playlist.playlist.Count - 1);
						// Like onceRandom: startTrack plays once, or repeats while the playlist
						// loops.
						isPlaylistPlaying = playlistLoop;
						return true;
					}
			}
		}

		return false;
	}

	public bool StopPlaylist()
	{
		playingNowIndex = 0;
		continuousPlayCounter = 0;

		return Stop();
	}

	public bool StopPlaylist(float fadeOutTime)
	{
		playingNowIndex = 0;
		continuousPlayCounter = 0;

		return Stop(fadeOutTime);
	}

	public bool Stop(float fadeOutTime)
	{
		// Fades to zero only when a fade can run: not paused, not waiting on a delay, not idle and
		// not already stopping; Update then calls Stop at volume 0. In every other case it stops
		// at once.
		if (state != AudioState.pause && isDelayEnabled == false && state != AudioState.none && isStopping == false)
		{
			Fade(0f, fadeOutTime);
			isStopping = true;
			return true;
		}
		else
		{
			return Stop();
		}
	}

	public bool Stop()
	{
		// Only marks the stop and clears fade and delay; Update stops the source and fires
		// onPlayEnd on the next frame. Returns false when already idle.
		if (state != AudioState.none)
		{
			state = AudioState.stop;
			isFading = false;
			isStopping = false;
			isDelayEnabled = false;
			delay = 0f;
			return true;
		}

		return false;
	}

	public bool Pause()
	{
		// Pause and UnPause act only from the playing and paused states respectively, and report
		// whether they did.
		if (state == AudioState.playing)
		{
			this.audio.Pause();
			state = AudioState.pause;
			return true;
		}

		return false;
	}

	public bool UnPause()
	{
		if (state == AudioState.pause)
		{
			this.audio.Play();
			state = AudioState.playing;
			return true;
		}

		return false;
	}

	public bool Fade(float targetVolume, float _fadeTime)
	{
		if (state == AudioState.playing)
		{
			// A non-positive time becomes 0.001 s, so Update's division by fadeTime stays finite
			// and the fade ends on the next frame.
			if (_fadeTime <= 0f)
				_fadeTime = 0.001f;

			startVolume = defaultVolume;
			t = 0f;
			targetVol = targetVolume;

			fadeTime = _fadeTime;

			// Fade time is capped at the real time left in the clip at its pitch: a 10 s clip at
			// pitch 2 lasts 5 s, and at clip time 8 (4 s real) only 1 s remains, so a 3 s fade
			// becomes 1 s.
			float clipLength = this.audio.clip.length / this.audio.pitch;
			float audioCurrentTime = this.audio.time / this.audio.pitch;

			if (this.audio.isPlaying)
			{
				if (fadeTime >= clipLength - audioCurrentTime)
					fadeTime = clipLength - audioCurrentTime;
			}
			else
			{
				if (fadeTime >= clipLength)
					fadeTime = clipLength;
			}

			isFading = true;

			return true;
		}

		return false;
	}

	#region Movement
	public void StartFollow(Transform targetToFollow)
	{
		follow = true;
		target = targetToFollow;
	}

	public void StopFollow()
	{
		follow = false;
		// Goes back to the parent's origin whenever following ends, including when Update finds
		// the target destroyed.
		transform.localPosition = Vector3.zero;
	}
	#endregion
}
