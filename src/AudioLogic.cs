using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/**
 * @defgroup AudioController Audio Controller
 * @brief
 * Pooled playback of audio clips and playlists, grouped by channel.
 * */
[ExecuteInEditMode, Prefab("AudioLogic")]
public partial class AudioLogic : IZSingleton<AudioLogic>
{
    /// <summary>
    /// Delegate of function OnPlayEnd, use addListener to subscribe to callback.
    /// </summary>
    public delegate void OnPlayEnd(int playID, string whatsEnd);
    /// <summary>
    /// Its called when a clip or playlist on the audio logic play has ended
    /// </summary>
    public static event OnPlayEnd onPlayEnd;
    /// <summary>
    ///maximum audio source pool size
    /// </summary>
    public int maxAudioSources = 1;

    /// <summary>
    /// global volume.
    /// </summary>
    [SerializeField]
    float _globalVolume = 1.0f;

    /// <summary>
    /// Volume for channel Fx.
    /// </summary>
    [SerializeField]
    float _soundVolume = 1.0f;

    /// <summary>
    /// Volume for channel Music.
    /// </summary>
    [SerializeField]
    float _musicVolume = 1.0f;

    /// <summary>
    /// Volume for channel Voice.
    /// </summary>
    [SerializeField]
    float _voiceVolume = 1.0f;

    /// <summary>
    /// Global Volume accesor and mutator.
    /// </summary>
    public float Volume
    {
        get { return _globalVolume; }
        set
        {
            // Clamped to 0..1, then every busy player is recomputed at once so the change is heard
            // without waiting for a new play; players in the free list keep their old volume until
            // reused.
            _globalVolume = Mathf.Clamp01(value);
            if (used != null)
            {
                for (int i = 0; i < used.Count; i++)
                {
                    used[i].audio.volume = NormalizeVolume(used[i].defaultVolume, used[i].channel);
                }
            }
        }
    }

    /// <summary>
    /// Sound Volume accesor and mutator.
    /// </summary>
    public float SoundVolume
    {
        get { return _soundVolume; }
        set
        {
            // Only the Fx factor changes here, but every busy player is recomputed because
            // NormalizeVolume reads all factors; players on other channels come out with the same
            // value as before.
            _soundVolume = Mathf.Clamp01(value);
            if (used != null)
            {
                for (int i = 0; i < used.Count; i++)
                {
                    used[i].audio.volume = NormalizeVolume(used[i].defaultVolume, used[i].channel);
                }
            }
        }
    }
    /// <summary>
    /// Music Volume accesor and mutator.
    /// </summary>
    public float MusicVolume
    {
        get { return _musicVolume; }
        set
        {
            // Clamped to 0..1; the loop recomputes every busy player, so a music change takes
            // effect on sounds already playing.
            _musicVolume = Mathf.Clamp01(value);
            if (used != null)
            {
                for (int i = 0; i < used.Count; i++)
                {
                    used[i].audio.volume = NormalizeVolume(used[i].defaultVolume, used[i].channel);
                }
            }
        }
    }
    /// <summary>
    /// Voice Volume accesor and mutator.
    /// </summary>
    public float VoiceVolume
    {
        get { return _voiceVolume; }
        set
        {
            // Clamped to 0..1; busy players are recomputed from their own defaultVolume, so faded
            // or overridden levels are replaced by defaultVolume times the new factors.
            _voiceVolume = Mathf.Clamp01(value);
            if (used != null)
            {
                for (int i = 0; i < used.Count; i++)
                {
                    used[i].audio.volume = NormalizeVolume(used[i].defaultVolume, used[i].channel);
                }
            }
        }
    }

    /// <summary>
    /// Check wheter the logic swaped audioliblaries for another scene theme or not. 
    /// </summary>
    public bool swapLibrary { get; private set; }

    /// <summary>
    /// Normalize the volume calculating using the channel of the clip and the maximum volume of the channel.
    /// </summary>
    /// <param name="val">val is the clip's own volume</param>
    /// <param name="channel">channel is the enum channel type and clips needed also maximum volume of that clip type</param>
    /// <returns></returns>
    public float NormalizeVolume(float val,Channel channel)
    {
        // The result is the clip's own volume times the global factor times the channel factor,
        // for example 0.8 * 0.5 * 0.5 = 0.2 for an Fx clip. Channel.None skips the channel factor,
        // and any other value returns a full 1 regardless of the sliders.
        switch (channel)
        {
            case Channel.Fx:
                return val * _globalVolume * _soundVolume;
            case Channel.Music:
                return val * _globalVolume * _musicVolume;
            case Channel.Voice:
                return val * _globalVolume * _voiceVolume;
            case Channel.None:
                return val * _globalVolume;
            default:
                return 1f;
        }
    }

    /// <summary>
    ///Using this function you don't have to wait for the Awake to initializie gets called, it also sets the needed info for the init.
    /// </summary> 
    public override void Init()
    {
        // Does nothing in edit mode, so under ExecuteInEditMode no pool objects are created in the
        // scene while editing.
        if (!Application.isPlaying) return;

        // Debug logging and debug renaming of pool objects only take effect in the editor.
        if (!Application.isEditor)
        {
            audioLogicDebug = false;
        }

        if (clipsLibrary != null)
        {
            if (audioClips != null) audioClips.Clear();
            // ToDictionary throws on a duplicate clipName or playlistName, so names in the library
            // must be unique. Clear runs first, but the dictionaries are then replaced, so
            // playlists made at runtime with CreatePlaylist are lost when the library is reloaded.
            audioClips = clipsLibrary.clipsList.ToDictionary(s => s.clipName);
            if (playlistDictionary != null) playlistDictionary.Clear();
            playlistDictionary = clipsLibrary.playlistList.ToDictionary(p => p.playlistName);
            // The play table is kept across reloads so ids still playing stay valid.
            if (playDictionary == null) playDictionary = new Dictionary<int, AudioObj>();
        }

        // InitPool runs once per instance even without a library; later Init calls leave the pool
        // as it is.
        InitPool();

        if (audioLogicDebug)
        {
            Debug.Log("AudioLogic Initialized");
        }
    }
}
