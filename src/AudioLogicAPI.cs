using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/**
 * @addtogroup AudioController
 * @section Audio Controller
 * Provides an easy wrapper to use unity audio sources and setup proper audio logic using
 * clips library and playlists. \n
 * \n
 * Can be used to play music, simple clips or a more complex playlists. \n
 * \n
 * INSPECTOR SETTINGS: \n
 * - Volume: Controls the global volume of the logic. \n
 * - Sound Volume: Controls the volumes of all the audio classified as fx. \n
 * - Music Volume: Controls the volumes of all the audio classifies as music (Generally only one is playing at the same time). \n
 * - Voice Volume: Controls the volumes of all the audio classified as voice. \n
 * - Max Audio Sources: Sets the maximum amount of audio sources to reuse (Independently of the amount of audio that can be playing at the same time). \n
 * 
 * USE: \n
 * // PLAY SOUND OR MUSIC \n
 * int id = AudioLogic.Play(string clipNameOrPlaylistName, float fadeIn, bool loop, AudioSet override); \n
 * 
 * // STOP CLIP/PLAYLIST BY ID OR BY NAME (by name it stops the first playing occurrence)
 *  -INSTANTLY
 * AudioLogic.Stop(id or name);
 *  -FADING OUT TO STOP (The fade out amount take into account if volume is faded to less than one)
 * AudioLogic.Stop(id or name, fadeOut);
 * 
 * PAUSE AND UNPAUSE BY NAME \n
 * AudioLogic.Pause(name); \n
 * AudioLogic.UnPause(name); \n
 * \n
 * STOP A WHOLE CHANNEL \n
 * AudioLogic.StopChannel(Channel.ChannelName); \n
 * \n
 * 
 * PAUSE AND UNPAUSE A WHOLE CHANNEL \n
 * AudioLogic.PauseChannel(Channel.ChannelName); \n
 * AudioLogic.UnPauseChannel(Channel.ChannelName); \n
 * \n
 * CREAT PLAYLIST \n
 * //  Create a playlist from a string (any audio whose name starts with the string will be added to the playlist)
 * AudioPlaylist playlist = AudioLogic.CreatePlaylist(string playlistName, string clipNamePrefix); \n
 * 
 * //  Create a playlist from a list of strings (input:playlistName and a playlist string-list) \n
 * AudioPlaylist playlist = AudioLogic.CreatePlaylist(string playlistName, List<string> playlist); \n
 * 
 * GET CLIP OR PLAYLIST \n
 * AudioPlaylist playlist = AudioLogic.GetPlaylist(playlistName); \n
 * ClipAudio clipaudio = AudioLogic.GetClip(clipName); \n
 * \n
 * 
 * CONTROL PLAYING AUDIO CLIPS OR PLAYLISTS \n
 * //  SET THE CLIP-PLAYING VOLUME INSTANTLY \n
 * AudioLogic.SetPlayingVolume(int id, float targetVolume);\n
 * //  FADE THE CLIP VOLUME TO TARGETVOLUME IN A FADETIME SECS \n
 * AudioLogic.FadeVolume(string clipName, float targetVolume, float fadeTime);\n
 * //  FADE A CHANNEL VOLUME, AFFECTS ONLY THE CURRENT PLAYING AUDIOS IN THE CHANNEL \n
 * AudioLogic.FadeVolume(Channel channelType, float targetVolume, float fadeTime);\n
 * @{
 */
public partial class AudioLogic : IZSingleton<AudioLogic>
{
    #region Variables

    /// <summary>
    /// Check which channels are paused so far
    /// </summary>
    bool[] pausedChannels = new bool[4];

    /// <summary>
    /// clips library source.
    /// </summary>
    public ClipsLibrary clipsLibrary;
    /// <summary>
    /// The audio clips in the library.
    /// </summary>
    Dictionary<string, ClipAudio> audioClips;
    /// <summary>
    /// The playlist creted from the logic or the audioclip librray
    /// </summary>
    Dictionary<string, AudioPlaylist> playlistDictionary;
    /// <summary>
    /// all available audio objects.
    /// </summary>
    List<AudioObj> free;
    /// <summary>
    /// all current busy audio objects.
    /// </summary>
    List<AudioObj> used;
    /// <summary>
    /// Auto increasing counter to assigned new pool hirarchy name.
    /// </summary>
	int counterSource;

    /// <summary>
    /// Unique ID  to assigned to a new playing clip/playlist (the moment of play to the maximum number possible of ID depends on int size on your platform
    /// </summary>
    int _playID;

    /// <summary>
    /// The play dictionary contains all the mix of id and AudioObj in use
    /// </summary>
    Dictionary<int, AudioObj> playDictionary;

    /// <summary>
    /// Test wether the pool has been initializes
    /// </summary>
    bool isPoolInitialized = false;

    /// <summary>
    /// Activation variable for Debug log mode.
    /// </summary>
    public bool audioLogicDebug;

    #endregion

    #region Privates
    /// <summary>
    /// PlayID generator, returns a new ID every time it is read
    /// </summary>
    private int playID
    {
        get
        {//define next playID (Active clip) 1 at a time in ORDER
            // Ids go up by one on each read. When the counter reaches int.MaxValue it wraps to
            // int.MinValue + 1, so MaxValue itself is never returned. 0 is handed out only after a
            // full wrap, and callers use 0 to mean "nothing played".
            this._playID++;
            if (_playID == int.MaxValue) _playID = int.MinValue + 1;
            return _playID;
        }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Load the clips library in runtime from a resource file (outside the inspector), call this after AudioLogic Instance is created
    /// </summary>
    /// <param name="clipsLibraryPath"></param>
    /// <returns></returns>
    private bool _LoadClipsLibraryFromResources(string clipsLibraryPath)
    {
        // The old library reference is dropped before unloading, so its assets count as unused and
        // can be freed before the new one loads.
        if (clipsLibrary != null)
        {
            clipsLibrary = null;
            Resources.UnloadUnusedAssets();
        }

        // The cast gives null if the path is missing or the asset is not a ClipsLibrary. Init then
        // keeps the old dictionaries, and the method returns false.
        clipsLibrary = Resources.Load(clipsLibraryPath) as ClipsLibrary;

        // Init rebuilds the clip and playlist dictionaries from the new library.
        Init();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        return clipsLibrary != null;
    }

    #region Load Library
    /// <summary>
    ///_LoadLibrary public access, everything is handled on static field for a better usability.
    /// </summary>
    /// <param name="clipsLibraryPath"></param>
    /// <returns></returns>
    public static bool LoadClipsLibraryFromResources(string clipsLibraryPath)
    {
        return Instance._LoadClipsLibraryFromResources(clipsLibraryPath);
    }
    #endregion

    #region AudioPlaying
    /// <summary>
    /// Set the playing audio volume of the clip with that unique playID
    /// </summary>
    /// <param name="playID"></param>
    /// <param name="targetVolume"></param>
    /// <returns></returns>
    public static bool SetPlayingVolume(int playID, float targetVolume)
    {
        return Instance._SetPlayingVolume(playID, targetVolume);
    }

    /// <summary>
    /// Set a different AudioSet from this moment on for the clip or playlist with that unique playID
    /// </summary>
    /// <param name="playID"></param>
    /// <param name="audioSet"></param>
    /// <returns></returns>
    public static bool SetAudioSource(int playID, AudioSet audioSet)
    {
        return Instance._SetAudioSource(playID, audioSet);
    }

    /// <summary>
    /// Set the playing audio volume  of the clip with that unique playID
    /// </summary>
    /// <param name="playID"></param>
    /// <param name="targetVolume"></param>
    /// <returns></returns>
    private bool _SetPlayingVolume(int playID, float targetVolume)
    {
        // Ids that have already ended were removed from playDictionary in ReleaseObject, so a
        // stale id returns false and changes nothing.
        if (playDictionary.ContainsKey(playID))
        {
            playDictionary[playID].SetVolume(targetVolume);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Set a different audio source/AudioSet from this moment on with id, the AudioSet can be modified and reused, if its createad by code remember to mute=false.mute=true.
    /// Clips can´t change their loop property until they are stopped so if you are using clip always sandwhich your code inside -> Stop() -> change loop -> SetAudioSource() -> Play(same_id).
    /// if its a clip set pitch to clip.pitch to make sure that defined pitch isn´t changed by the audio set.
    /// </summary>
    /// <param name="playID"></param>
    /// <param name="audioSet"></param>
    /// <returns></returns>
    private bool _SetAudioSource(int playID, AudioSet audioSet)
    {
        if (playDictionary.ContainsKey(playID))
        {
            playDictionary[playID].SetAudioSource(audioSet);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks if a clip or playlist is currently playing given the playID, if its no longer playing it returns false
    /// </summary>
    /// <param name="playID"></param>
    /// <returns></returns>
    public static bool IsPlaying(int playID)
    {
        // True from the moment Play returns until the player reports its end, including while it
        // is paused or waiting on a delay.
        return Instance.playDictionary.ContainsKey(playID);
    }
    /// <summary>
    /// Return the playID if a clip or playlist is playing given the clip or playlist name
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static int IsPlaying(string name)
    {
        // The && binds tighter than the ||, so this matches a clip-only player whose clip name
        // matches, or any playlist player whose playlist name matches. Only the first match in the
        // used list is returned, and 0 means none.
        int index = Instance.used.FindIndex(p => p.clip.clipName.Equals(name) && p.playlist == null || (p.playlist != null && p.playlist.playlistName.Equals(name)));
        if (index != -1)
        {
            return Instance.used[index].id;
        }
        return 0;
    }

    /// <summary>
    /// Play at the logic's position a clip or playlist by its name with options to define Fade in, if its a looping clip or playlist, and to set specific AudioSet do the clip use
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="fadeInTime"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int Play(string clip, float fadeInTime, bool loop, AudioSet audioSetOverride = null)
    {
        return Instance._Play(clip, fadeInTime, loop, audioSetOverride);
    }

    /// <summary>
    /// Plays a clip or playlist like in the previous function but also passing an emitter Transform to make a sound follow that transform throught 3d space
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="emitter"></param>
    /// <param name="fadeInTime"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int Play(string clip, Transform emitter, float fadeInTime, bool loop, AudioSet audioSetOverride = null)
    {
        return Instance._Play(clip, emitter, fadeInTime, loop, audioSetOverride);
    }

    /// <summary>
    /// Play a clip or playlist at a given Vector position
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="position"></param>
    /// <param name="fadeInTime"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int Play(string clip, Vector3 position, float fadeInTime, bool loop, AudioSet audioSetOverride = null)
    {
        return Instance._Play(clip, position, fadeInTime, loop, audioSetOverride);
    }

    /// <summary>
    /// Play a clip or playlist only if the number of playing audios with the same name is below maxCap, otherwise it returns 0.
    /// </summary>
    /// <param name="maxCap"></param>
    /// <param name="clip"></param>
    /// <param name="fadeInTime"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int PlayCapped(int maxCap, string clip, float fadeInTime, bool loop, AudioSet audioSetOverride = null)
    {
        // The count includes players that are paused, delayed or fading out, so all of them use up
        // the cap. A maxCap of 0 or below never plays.
        if (Instance.HowManyArePlaying(clip) >= maxCap)
        {
            return 0;
        }
        return Instance._Play(clip, fadeInTime, loop, audioSetOverride);
    }

    /// <summary>
    /// Works like the prevoius function but adds an emitter to the gameobject audioSource, useful for 3d sound
    /// </summary>
    /// <param name="maxCap"></param>
    /// <param name="clip"></param>
    /// <param name="emitter"></param>
    /// <param name="fadeInTime"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int PlayCapped(int maxCap, string clip, Transform emitter, float fadeInTime, bool loop, AudioSet audioSetOverride = null)
    {
        if (Instance.HowManyArePlaying(clip) >= maxCap)
        {
            return 0;
        }
        return Instance._Play(clip, emitter, fadeInTime, loop, audioSetOverride);
    }

    /// <summary>
    /// Plays a clip or playlist capping them at specific number and in a specific position of the 3d world
    /// </summary>
    /// <param name="maxCap"></param>
    /// <param name="clip"></param>
    /// <param name="position"></param>
    /// <param name="fadeInTime"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int PlayCapped(int maxCap, string clip, Vector3 position, float fadeInTime, bool loop, AudioSet audioSetOverride = null)
    {
        if (Instance.HowManyArePlaying(clip) >= maxCap)
        {
            return 0;
        }
        return Instance._Play(clip, position, fadeInTime, loop, audioSetOverride);
    }

    /// <summary>
    /// Delay the clip or Playlist tot the given delay parameter received, countign from the moment we call the funtion
    /// </summary>
    /// <param name="delay"></param>
    /// <param name="clip"></param>
    /// <param name="fadeInTime"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int PlayDelayed(float delay, string clip, float fadeInTime, bool loop, AudioSet audioSetOverride = null)
    {
        return Instance._Play(clip, fadeInTime, loop, audioSetOverride, delay);
    }

    /// <summary>
    /// Delayed version of the function, to play the audio from an emitter
    /// </summary>
    /// <param name="delay"></param>
    /// <param name="clip"></param>
    /// <param name="emitter"></param>
    /// <param name="fadeInTime"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int PlayDelayed(float delay, string clip, Transform emitter, float fadeInTime, bool loop, AudioSet audioSetOverride = null)
    {
        return Instance._Play(clip, emitter, fadeInTime, loop, audioSetOverride, delay);
    }

    /// <summary>
    /// Delayed version of the function, to play the audio from a position
    /// </summary>
    /// <param name="delay"></param>
    /// <param name="clip"></param>
    /// <param name="position"></param>
    /// <param name="fadeInTime"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int PlayDelayed(float delay, string clip, Vector3 position, float fadeInTime, bool loop, AudioSet audioSetOverride = null)
    {
        return Instance._Play(clip, position, fadeInTime, loop, audioSetOverride, delay);
    }


    /// <summary>
    /// Stop all audio on the AudioLogic playing
    /// </summary>
    /// exceptMusic: if true, music keeps playing
    public static void StopAllAudio(bool exceptMusic)
    {
        Instance._StopAllAudio(exceptMusic);
    }
    /// <summary>
    /// Stop an specific clip or playlist by its name
    /// </summary>
    /// <param name="whatToStop"></param>
    public static void Stop(string whatToStop)
    {
        Instance._Stop(whatToStop);
    }
    /// <summary>
    /// Stop an specific clip or playlist by its name with a fadeOut duration
    /// </summary>
    /// <param name="whatToStop"></param>
    public static void Stop(string whatToStop, float fadeOutTime)
    {
        Instance._Stop(whatToStop, fadeOutTime);
    }

    /// <summary>
    /// Stop an specific song by its unique PlayID
    /// </summary>
    /// <param name="id"></param>
    public static void Stop(int id)
    {
        Instance._Stop(id);
    }

    /// <summary>
    /// Stop an specific song by its unique PlayID with FadeOut
    /// </summary>
    /// <param name="id"></param>
    public static void Stop(int id, float fadeOutTime)
    {
        Instance._Stop(id, fadeOutTime);
    }

    /// <summary>
    /// Stops all the audio in the requested Channel
    /// </summary>
    /// <param name="channel"></param>
    public static void StopChannel(Channel channel)
    {
        Instance._StopChannel(channel);
    }

    /// <summary>
    /// Stops all the audio in the requested Channel With FadeOut
    /// </summary>
    /// <param name="channel"></param>
    public static void StopChannel(Channel channel, float fadeOutTime)
    {
        Instance._StopChannel(channel, fadeOutTime);
    }

    /// <summary>
    /// Pauses all audio in the logic, you can choose to not pause the music
    /// </summary>
    /// <param name="exceptMusic"></param>
    public static void PauseAllAudio(bool exceptMusic)
    {
        Instance._PauseAllAudio(exceptMusic);
    }
    /// <summary>
    /// Pause a cllip or playlist by its name if its playing in the logic
    /// </summary>
    /// <param name="whatToPause"></param>
    public static void Pause(string whatToPause)
    {
        Instance._Pause(whatToPause);
    }

    /// <summary>
    /// Pause all the channel, all the clip or playlist that are defined with that channel, if its a Playlist it pauses all the current playing clip on that channel, the previous clips played already finished).
    /// </summary>
    /// <param name="channel"></param>
    public static void PauseChannel(Channel channel)
    {
        Instance._PauseChannel(channel);
    }
    /// <summary>
    /// Unpause all the audio in the logic.
    /// </summary>
    public static void UnPauseAllAudio()
    {
        Instance._UnPauseAllAudio();
    }
    /// <summary>
    /// Unpause the clip or playlist by its name
    /// </summary>
    /// <param name="whatToUnPause"></param>
    public static void UnPause(string whatToUnPause)
    {
        Instance._UnPause(whatToUnPause);
    }
    /// <summary>
    ///Unpause all the channel, all the clip or playlist that are defined with that channel, if its a Playlist it unpause all the current playing clip on that channel, the previous clips played already finished.
    /// </summary>
    /// <param name="channel"></param>
    public static void UnPauseChannel(Channel channel)
    {
        Instance._UnPauseChannel(channel);
    }
    #endregion
    #region PlaylistsTools
    /// <summary>
    /// Create a new playlist with every audio clip whose name starts with the given prefix
    /// </summary>
    /// <param name="playlistName"></param>
    /// <param name="clipNamePrefix"></param>
    /// <returns></returns>
    public static AudioPlaylist CreatePlaylist(string playlistName, string clipNamePrefix)
    {
        return Instance._CreatePlaylist(playlistName, clipNamePrefix);
    }
    /// <summary>
    /// Create a playlist only with the names of the clips that we want to add
    /// </summary>
    /// <param name="playlistName"></param>
    /// <param name="playlistString"></param>
    /// <returns></returns>
    public static AudioPlaylist CreatePlaylist(string playlistName, List<string> playlistString)
    {
        return Instance._CreatePlaylist(playlistName, playlistString);
    }
    #endregion
    #region GetResources
    /// <summary>
    /// Returns a playlist with the playlist name given, if not exists it returns null
    /// </summary>
    /// <param name="playlistName"></param>
    /// <returns></returns>
    public static AudioPlaylist GetPlaylist(string playlistName)
    {
        return Instance._GetPlaylist(playlistName);
    }

    /// <summary>
    /// Returns a clipAudio with the clip name given, if not exists it returns null
    /// </summary>
    /// <param name="clipName"></param>
    /// <returns></returns>
    public static ClipAudio GetClip(string clipName)
    {
        return Instance._GetClip(clipName);
    }
    #endregion

    #region CrossFade
    /// <summary>
    /// Cross fade by id, stopping the origin clip by it unique id and starting the destination clip or playlist by its name, for example cross fading playing songs from menu and game.
    /// </summary>
    /// <param name="originIDToStop"></param>
    /// <param name="destinationClipToPlay"></param>
    /// <param name="tFade"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int CrossFade(int originIDToStop, string destinationClipToPlay, float tFade, bool loop, AudioSet audioSetOverride = null)
    {
        // The fade-out of the old sound and the fade-in of the new one both use tFade, so they
        // overlap for the same length of time. If the old id has already ended, only the play
        // happens.
        Instance._Stop(originIDToStop, tFade);
        return Instance._Play(destinationClipToPlay, tFade, loop, audioSetOverride);
    }
    /// <summary>
    /// Cross fading playing songs from name by name
    /// </summary>
    /// <param name="originClipToStop"></param>
    /// <param name="destinationClipToPlay"></param>
    /// <param name="tFade"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int CrossFade(string originClipToStop, string destinationClipToPlay, float tFade, bool loop, AudioSet audioSetOverride = null)
    {
        Instance._Stop(originClipToStop, tFade);
        return Instance._Play(destinationClipToPlay, tFade, loop, audioSetOverride);
    }

    /// <summary>
    /// Cross fading playing songs by name and making an emitter target
    /// </summary>
    /// <param name="originClipToStop"></param>
    /// <param name="destinationClipToPlay"></param>
    /// <param name="emitter"></param>
    /// <param name="tFade"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int CrossFade(string originClipToStop, string destinationClipToPlay, Transform emitter, float tFade, bool loop, AudioSet audioSetOverride = null)
    {
        Instance._Stop(originClipToStop, tFade);
        return Instance._Play(destinationClipToPlay, emitter, tFade, loop, audioSetOverride);
    }

    /// <summary>
    /// Cross fading playing songs by name and in a specific target position
    /// </summary>
    /// <param name="originClipToStop"></param>
    /// <param name="destinationClipToPlay"></param>
    /// <param name="pos"></param>
    /// <param name="tFade"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int CrossFade(string originClipToStop, string destinationClipToPlay, Vector3 pos, float tFade, bool loop, AudioSet audioSetOverride = null)
    {
        Instance._Stop(originClipToStop, tFade);
        return Instance._Play(destinationClipToPlay, pos, tFade, loop, audioSetOverride);
    }
    #endregion
    #region VolumeSlide
    /// <summary>
    /// Fade volume of currently playing clip/playlist using playID
    /// </summary>
    /// <param name="playID"></param>
    /// <param name="targetVolume"></param>
    /// <param name="fadeTime"></param>
    /// <returns></returns>
    public static bool FadeVolume(int playID, float targetVolume, float fadeTime)
    {
        return Instance._FadeVolume(playID, targetVolume, fadeTime);
    }
    /// <summary>
    /// Fade volume of currently playing clip using name
    /// </summary>
    /// <param name="clipName"></param>
    /// <param name="targetVolume"></param>
    /// <param name="fadeTime"></param>
    /// <returns></returns>
    public static bool FadeVolume(string clipName, float targetVolume, float fadeTime)
    {
        return Instance._FadeVolume(clipName, targetVolume, fadeTime);
    }
    /// <summary>
    /// Fade volume of all Audio Objects in given channel
    /// </summary>
    /// <param name="channel"></param>
    /// <param name="targetVolume"></param>
    /// <param name="fadeTime"></param>
    /// <returns></returns>
    public static bool FadeVolume(Channel channel, float targetVolume, float fadeTime)
    {
        return Instance._FadeVolume(channel, targetVolume, fadeTime);
    }
    #endregion
    #endregion

    #region Implementations
    #region AudioClipPoolingSystem

    /// <summary>
    /// Creates an AudioObj
    /// </summary>
    /// <returns>Returns an instance of AudioObj</returns>
    AudioObj CreateAudioObj()
    {
        // counterSource only makes pool object names unique; CreateAudioObj(AudioSource) increases
        // it.
        GameObject go = new GameObject("AudioObj" + counterSource);
        return CreateAudioObj(go);
    }

    /// <summary>
    /// Create a AudioObj by adding an AudioSource object to a GameObject
    /// </summary>
    /// <param name="go">
    /// GameObject where you want to add this AudioObj
    /// </param>
    AudioObj CreateAudioObj(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        return CreateAudioObj(go.AddComponent<AudioSource>());
    }

    /// <summary>
    /// Create a AudioObj using an AudioSource
    /// </summary>
    /// <param name="src">
    /// AudioSource to make us of in this AudioObj
    /// </param>
    AudioObj CreateAudioObj(AudioSource src)
    {
        if (src == null)
        {
            return null;
        }
        // The new player is not added to free or used here. GetObject adds it to used itself, so
        // objects made by InitPool sit outside both lists.
        AudioObj v = src.gameObject.AddComponent<AudioObj>();
        counterSource++;
        src.playOnAwake = false;
        // Parenting to the logic keeps the player under this object in the hierarchy. Positional
        // plays then move it with StartFollow or by setting its position.
        v.transform.parent = this.transform;
        v.transform.position = Vector3.zero;
        // The starting level is the global volume, and the channel is Fx until a Play call sets
        // them.
        v.defaultVolume = this.Volume;
        v.channel = Channel.Fx;

        return v;
    }

    /// <summary>
    /// Create the pool of AudioObj, needs to be call to initialize all data for the script to work.
    /// </summary>
    void InitPool()
    {
        // Set before the lists are filled, so a second Init never adds more players.
        if (isPoolInitialized) return;
        isPoolInitialized = true;

        if (free == null)
            free = new List<AudioObj>(maxAudioSources);

        if (used == null)
            used = new List<AudioObj>(maxAudioSources);

        // The players made here are not put into free, so the first plays still create new objects
        // through GetObject.
        for (int i = 0; i < maxAudioSources; i++)
        {
            CreateAudioObj();
        }
    }

    /// <summary>
    /// Clean all of the unused slots int eh list
    /// </summary>
    public void CleanPoolExcess()
    {
        this.free.TrimExcess();
        this.used.TrimExcess();
    }

    /// <summary>
    /// Adds a AudioObj to the pool and subscribes to its end of play, so all the audio objects are controlled with a finite list
    /// </summary>
    /// <param name="audioObj">
    /// The AudioObj to be added
    /// </param>
    public void AddObjectToPool(AudioObj audioObj)
    {
        // A player may be in the pool only once. Subscribing twice would run ReleaseObject twice
        // for one end.
        if ((!this.free.Exists((AudioObj a) => a.Equals(audioObj))) &&
            (!this.used.Exists((AudioObj a) => a.Equals(audioObj))))
        {
            audioObj.onPlayEnd += ReleaseObject;
            // The list is chosen by play state, so a player added while still playing is released
            // into free when it ends.
            if (audioObj.State != AudioState.none)
            {
                this.used.Add(audioObj);
            }
            else
            {
                this.free.Add(audioObj);
            }
        }
        else
        {
            Debug.LogWarning("The audioObj is already in the pool, use UnLockObject instead!");
        }
    }

    /// <summary>
    /// Remove an AudioObj from the pool
    /// </summary>
    /// <param name="audioObj">
    /// The AudioObj to be removed
    /// </param>
    public void RemoveObjectFromPool(AudioObj audioObj)
    {
        // The list is chosen from the current state, so a player must be removed while its state
        // still matches the list it is in.
        if (audioObj.State != AudioState.none)
        {
            this.used.Remove(audioObj);
        }
        else
        {
            this.free.Remove(audioObj);
        }
        audioObj.onPlayEnd -= ReleaseObject;
    }

    /// <summary>
    /// Used to Get an AudioObj from the pool, trying first to use the free ones on the pool; if there are no
    /// free, this function will create an AudioObj, add it to the pool and then use it.
    /// </summary>
    /// <returns>
    /// Returns an Free AudioObj
    /// </returns>
	AudioObj GetObject()
    {
        AudioObj v;

        // Reuses the oldest free player. With none free, a new one is made, so the number of
        // players can grow past maxAudioSources.
        if (free.Count > 0)
        {
            v = free[0];
            used.Add(v);
            free.RemoveAt(0);
        }
        else
        {
            v = CreateAudioObj();
            used.Add(v);
            // The new object was never in free; this Remove has no effect.
            free.Remove(v);
        }

        return v;
    }
    #endregion

    private void ReleaseObject(int playIdEnd, string whatsEnd)
    {
        //whatsEnd can be playlist or sound name.
        AudioObj ao;
        // Ends are matched by id. An id not in playDictionary only logs a warning and fires no
        // event.
        if (playDictionary.TryGetValue(playIdEnd, out ao))
        {
            used.Remove(ao);
            free.Add(ao);
            if (audioLogicDebug)
            {
                ao.name += " Stop";
            }
            // The id is removed before subscribers are told, so a handler that calls
            // IsPlaying(playIdEnd) gets false.
            playDictionary.Remove(playIdEnd);
            if (onPlayEnd != null)
            {
                onPlayEnd(playIdEnd, whatsEnd);
            }
        }
        else
        {
            Debug.LogWarning("PlayID : " + playIdEnd + " not found in the PlayDictionary...something went wrong.");
        }
    }
    private int HowManyArePlaying(string name)
    {
        // Uses the same name match as IsPlaying(string), so clips and playlists with the same name
        // are counted together.
        return used.FindAll(p => p.clip.clipName.Equals(name) && p.playlist == null
            || (p.playlist != null && p.playlist.playlistName.Equals(name))).Count;
    }
    private int _Play(string clip, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? t = null)
    {
        try
        {
            AudioPlaylist playlist;
            // Playlist names are checked before clip names, so a playlist hides a clip with the
            // same name.
            if (playlistDictionary.TryGetValue(clip, out playlist))
            {
                return _PlayPlaylist(playlist, this.transform.position, fadeInTime, loop, audioSetOverride, t);
            }
            else if (audioClips.ContainsKey(clip))
            {
                return _PlayClip(audioClips[clip], this.transform.position, fadeInTime, loop, audioSetOverride, t);
            }
            else
            {
                if (audioLogicDebug)
                {
                    Debug.LogWarning("Cannot play " + clip + ". It doesn't exists in ClipsLibrary or Playlists.");
                }
                return 0;
            }
        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            return 0;
        }
    }
    private int _Play(string clip, Transform emitter, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? t = null)
    {
        try
        {
            AudioPlaylist playlist;
            if (playlistDictionary.TryGetValue(clip, out playlist))
            {
                return _PlayPlaylist(playlist, emitter, fadeInTime, loop, audioSetOverride, t);
            }
            else if (audioClips.ContainsKey(clip))
            {
                return _PlayClip(audioClips[clip], emitter, fadeInTime, loop, audioSetOverride, t);
            }
            else
            {
                if (audioLogicDebug)
                {
                    Debug.LogWarning("Cannot play " + clip + ". It doesn't exists in ClipsLibrary or Playlists.");
                }
                return 0;
            }

        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            return 0;
        }
    }
    private int _Play(string clip, Vector3 position, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? t = null)
    {
        try
        {
            AudioPlaylist playlist;
            if (playlistDictionary.TryGetValue(clip, out playlist))
            {
                return _PlayPlaylist(playlist, position, fadeInTime, loop, audioSetOverride, t);
            }
            else if (audioClips.ContainsKey(clip))
            {
                return _PlayClip(audioClips[clip], position, fadeInTime, loop, audioSetOverride, t);
            }
            else
            {
                if (audioLogicDebug)
                {
                    Debug.LogWarning("Cannot play " + clip + ". It doesn't exists in ClipsLibrary or Playlists.");
                }
                return 0;
            }

        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            return 0;
        }
    }

    private int _PlayClip(ClipAudio clip, Transform emitter, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? t = null)
    {
        AudioObj audioObj = GetObject();
        // The id is taken before the player starts, so the player and playDictionary use the same
        // id. Add throws if an id is somehow still in use after a wrap.
        int playID = this.playID;
        if (audioLogicDebug)
        {
            audioObj.name = playID.ToString();
        }
        audioObj.Play(playID, clip, fadeInTime, loop, audioSetOverride);
        playDictionary.Add(playID, audioObj);
        // The player follows the emitter. For the position overloads the position is set once and
        // then stays fixed.
        audioObj.StartFollow(emitter);
        if (t != null)
        {
            audioObj.PlayAfter((float)t);
        }
        // A channel that is already paused pauses new sounds at once, so they keep quiet until the
        // channel is unpaused. Playlists skip this check.
        if (pausedChannels[(int)clip.audioSet.channel])
        {
            audioObj.Pause();
        }
        return playID;
    }
    private int _PlayClip(ClipAudio clip, Vector3 position, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? t = null)
    {
        AudioObj audioObj = GetObject();

        int playID = this.playID;
        if (audioLogicDebug)
        {
            audioObj.name = playID.ToString();
        }
        audioObj.Play(playID, clip, fadeInTime, loop, audioSetOverride);
        playDictionary.Add(playID, audioObj);
        audioObj.StopFollow();
        audioObj.transform.position = position;
        if (t != null)
        {
            audioObj.PlayAfter((float)t);
        }
        if (pausedChannels[(int)clip.audioSet.channel])
        {
            audioObj.Pause();
        }
        return playID;
    }

    private int _PlayPlaylist(AudioPlaylist playlist, Transform emitter, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? t = null)
    {
        try
        {
            AudioObj audioPl = GetObject();
            int playId = this.playID;
            // fadeTime is written onto the shared playlist object, so it carries over to later
            // plays of that playlist.
            playlist.fadeTime = fadeInTime;
            if (audioPl.PlayPlaylist(playId, playlist, loop, audioSetOverride))
            {
                if (audioLogicDebug)
                {
                    audioPl.name = playId.ToString();
                }
                playDictionary.Add(playId, audioPl);
                audioPl.StartFollow(emitter);
                if (t != null)
                {
                    audioPl.PlayAfter((float)t);
                }
                return playId;
            }
            else
            {
                // The id was never added to playDictionary, so the player goes straight back to free.
                used.Remove(audioPl);
                free.Add(audioPl);
                return 0;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
            return 0;
        }
    }
    private int _PlayPlaylist(AudioPlaylist playlist, Vector3 position, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? t = null)
    {
        try
        {
            AudioObj audioPl = GetObject();
            int playId = this.playID;
            playlist.fadeTime = fadeInTime;
            if (audioPl.PlayPlaylist(playId, playlist, loop, audioSetOverride))
            {
                if (audioLogicDebug)
                {
                    audioPl.name = playId.ToString();
                }
                playDictionary.Add(playId, audioPl);
                audioPl.StopFollow();
                audioPl.transform.position = position;
                if (t != null)
                {
                    audioPl.PlayAfter((float)t);
                }
                return playId;
            }
            else
            {
                used.Remove(audioPl);
                free.Add(audioPl);
                return 0;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
            return 0;
        }
    }

    private void _StopAllAudio(bool exceptMusic)
    {
        try
        {
            for (int i = 0; i < used.Count; i++)
            {
                // With exceptMusic set, only players whose channel is Music are kept; the check
                // looks at each player's channel, not at the clip.
                if (!exceptMusic)//stop everything 
                {
                    if (used[i].playlist != null)
                    {
                        used[i].StopPlaylist();
                    }
                    else
                    {
                        used[i].Stop();
                    }
                }
                else if (used[i].channel != Channel.Music) // stop everything except music
                {
                    if (used[i].playlist != null)
                    {
                        used[i].StopPlaylist();
                    }
                    else
                    {
                        used[i].Stop();
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            if (audioLogicDebug)
            {
                Debug.Log("Error trying to stop all the audio source ");
            }
        }
    }
    private void _PauseAllAudio(bool exceptMusic)
    {
        try
        {
            // Music is skipped in the pause, so unlike the other channels its paused flag is left
            // unchanged.
            if (!exceptMusic)
            {
                _PauseChannel(Channel.Music);
            }
            _PauseChannel(Channel.Fx);
            _PauseChannel(Channel.Voice);
            _PauseChannel(Channel.None);
        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            if (audioLogicDebug)
            {
                Debug.Log("Error trying to pause all the audio source ");
            }
        }
    }
    private void _UnPauseAllAudio()
    {
        try
        {
            _UnPauseChannel(Channel.Music);
            _UnPauseChannel(Channel.Fx);
            _UnPauseChannel(Channel.Voice);
            _UnPauseChannel(Channel.None);
        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            if (audioLogicDebug)
            {
                Debug.LogWarning("Error trying to stop all the audio source ");
            }
        }
    }

    #region StopControl
    private void _Stop(string whatToStop)
    {
        // A name is resolved to the first matching player only, so if several copies of the same
        // sound are playing, only one is stopped.
        int playID = IsPlaying(whatToStop);
        if (playID != 0)// CLIP PLAYING
        {
            if (playDictionary[playID].playlist != null)//playlist
            {
                playDictionary[playID].StopPlaylist();
            }
            else
            {
                playDictionary[playID].Stop();
            }
        }
        else if (audioLogicDebug)
        {
            Debug.LogWarning("No audio to stop or " + whatToStop + " not exists in CLipsLibrary or Playlists");
        }

    }
    private void _Stop(string whatToStop, float fadeOutTime)
    {
        int playID = IsPlaying(whatToStop);
        if (playID != 0)// CLIP PLAYING
        {
            if (playDictionary[playID].playlist != null)//playlist
            {
                playDictionary[playID].StopPlaylist(fadeOutTime);
            }
            else
            {
                playDictionary[playID].Stop(fadeOutTime);
            }
        }
        else if (audioLogicDebug)
        {
            Debug.LogWarning("No audio to stop or " + whatToStop + " not exists in CLipsLibrary or Playlists");
        }

    }

    private void _Stop(int id)
    {
        try
        {
            if (IsPlaying(id))//Exist
            {

                AudioObj audioObj;//if defined then it exist, new ID every play even the same playlist, track their internal Id, but in the logic they need to have their own to be treated as normal clips
                playDictionary.TryGetValue(id, out audioObj);

                // Players running a playlist must stop through StopPlaylist; calling Stop on them
                // would affect only the current track.
                if (audioObj.playlist != null)
                {
                    audioObj.StopPlaylist();
                }
                else
                {
                    audioObj.Stop();
                }
            }

        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            if (audioLogicDebug)
            {
                Debug.LogWarning("Error trying to stop the playID " + id);
            }
        }
    }

    private void _Stop(int id, float fadeOutTime)
    {
        try
        {
            if (IsPlaying(id))//Exist
            {

                AudioObj audioObj;//if defined then it exist, new ID every play even the same playlist, track their internal Id, but in the logic they need to have their own to be treated as normal clips
                playDictionary.TryGetValue(id, out audioObj);

                if (audioObj.playlist != null)
                {
                    audioObj.StopPlaylist(fadeOutTime);
                }
                else
                {
                    audioObj.Stop(fadeOutTime);
                }
            }

        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            if (audioLogicDebug)
            {
                Debug.LogWarning("Error trying to stop the playID " + id);
            }
        }
    }

    private void _StopChannel(Channel channel)
    {
        // A copy of the matching players is made first, because stopping can end a player, and
        // ReleaseObject then edits the used list.
        List<AudioObj> channelAudios = used.FindAll(s => (s.channel == channel));

        for (int i = 0; i < channelAudios.Count; i++)
        {
            if (channelAudios[i].playlist != null)
            {
                channelAudios[i].StopPlaylist();
            }
            else
            {
                channelAudios[i].Stop();
            }
        }
    }

    private void _StopChannel(Channel channel, float fadeOut)
    {
        List<AudioObj> channelAudios = used.FindAll(s => (s.channel == channel));

        for (int i = 0; i < channelAudios.Count; i++)
        {
            if (channelAudios[i].playlist != null)
            {
                channelAudios[i].StopPlaylist(fadeOut);
            }
            else
            {
                channelAudios[i].Stop(fadeOut);
            }
        }
    }
    #endregion

    #region PauseControl
    private void _Pause(string whatToPause)
    {
        int playID = IsPlaying(whatToPause);
        if (playID != 0)// CLIP PLAYING
        {
            playDictionary[playID].Pause();

        }
        else if (audioLogicDebug)
        {
            Debug.LogWarning("No audio to stop or " + whatToPause + " not exists in CLipsLibrary or Playlists");
        }
    }
    private void _PauseChannel(Channel channel)
    {
        try
        {
            // The flag is set even when nothing is playing, so clips started later on this channel
            // start paused.
            pausedChannels[(int)channel] = true;
            List<AudioObj> channelAudios = used.FindAll(s => (s.channel == channel));

            for (int i = 0; i < channelAudios.Count; i++)
            {
                channelAudios[i].Pause();
            }
        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            if (audioLogicDebug)
            {
                Debug.LogWarning("No audio to pause in channel: " + channel.ToString());
            }
        }
    }
    #endregion

    #region UnPause Control
    private void _UnPause(string whatToUnPause)
    {
        int playID = IsPlaying(whatToUnPause);
        if (playID != 0)// CLIP PLAYING
        {
            playDictionary[playID].UnPause();
        }
        else if (audioLogicDebug)
        {
            Debug.LogWarning("No audio to stop or " + whatToUnPause + " not exists in CLipsLibrary or Playlists");
        }
    }
    private void _UnPauseChannel(Channel channel)
    {
        try
        {
            // Clearing the flag lets new clips on this channel play normally again.
            pausedChannels[(int)channel] = false;
            List<AudioObj> channelAudios = used.FindAll(s => (s.channel == channel));

            for (int i = 0; i < channelAudios.Count; i++)
            {
                channelAudios[i].UnPause();
            }
        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            if (audioLogicDebug)
            {
                Debug.LogWarning("No audio to unpause in channel: " + channel.ToString());
            }
        }
    }
    #endregion


    #region VolumeControl
    private bool _FadeVolume(int playID, float targetVolume, float fadeTime)
    {
        if (playDictionary.ContainsKey(playID))
        {
            playDictionary[playID].Fade(targetVolume, fadeTime);
            return true;
        }
        if (audioLogicDebug)
        {
            Debug.LogWarning("No audio to stop with id " + playID);
        }
        return false;
    }
    private bool _FadeVolume(string clipName, float targetVolume, float fadeTime)
    {
        int playID = IsPlaying(clipName);
        if (playID != 0)// CLIP PLAYING
        {
            playDictionary[playID].Fade(targetVolume, fadeTime);
            return true;
        }
        else if (audioLogicDebug)
        {
            Debug.LogWarning("No audio to stop or " + clipName + " not exists in ClipsLibrary or Playlists");
        }
        return false;
    }
    private bool _FadeVolume(Channel channel, float targetVolume, float fadeTime)
    {
        try
        {
            // The target goes to each player's own Fade; sounds started after this call on the
            // channel are not affected.
            List<AudioObj> channelAudios = used.FindAll(s => (s.channel == channel));

            for (int i = 0; i < channelAudios.Count; i++)
            {
                channelAudios[i].Fade(targetVolume, fadeTime);
            }
            return true;
        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            if (audioLogicDebug)
            {
                Debug.LogWarning("No audio to unpause in channel: " + channel.ToString());
            }
            return false;
        }

    }
    #endregion


    #region Playlists
    private AudioPlaylist _CreatePlaylist(string name, string clipNamePrefix)
    {
        try
        {
            // The name is checked only against clip names; an existing playlist with this name is
            // overwritten.
            if (!audioClips.ContainsKey(name))
            {
                List<ClipAudio> pl = new List<ClipAudio>();
                foreach (KeyValuePair<string, ClipAudio> a in audioClips)
                {
                    // StartsWith uses the current culture. An empty prefix matches every clip, and
                    // no matches returns null.
                    if (a.Key.StartsWith(clipNamePrefix))
                    {
                        pl.Add(a.Value);
                    }
                }

                if (pl.Count > 0)
                {
                    AudioPlaylist newPlaylist = new AudioPlaylist(name, pl);
                    if (playlistDictionary.ContainsKey(name))
                    {
                        if (audioLogicDebug)
                        {
                            Debug.LogWarning("Playlist with name " + name + " already exists. Overwriting!");
                        }
                        playlistDictionary[name] = newPlaylist;
                    }
                    else
                    {
                        playlistDictionary.Add(name, newPlaylist);
                    }
                    return newPlaylist;
                }
            }
            if (audioLogicDebug)
            {
                Debug.LogWarning(name + " playlist creation went wrong. The name is already taken by a ClipAudio in the ClipsLibrary");
            }
            return null;
        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            return null;
        }
    }

    private AudioPlaylist _CreatePlaylist(string name, List<string> playlistString)
    {
        try
        {
            // Names of clips that do not exist are skipped. If none are found, an empty playlist
            // is still stored and returned.
            if (!audioClips.ContainsKey(name) && playlistString.Count > 0)
            {
                List<ClipAudio> pl = new List<ClipAudio>(playlistString.Count);
                for (int i = 0; i < playlistString.Count; i++)
                {
                    if (audioClips.ContainsKey(playlistString[i]))
                    {
                        pl.Add(audioClips[playlistString[i]]);
                    }
                    else if (audioLogicDebug)
                    {
                        Debug.LogWarning(playlistString[i] + " doesn't exists in the clips library, removed from playlist " + name);
                    }
                }
                AudioPlaylist newPlaylist = new AudioPlaylist(name, pl);
                if (playlistDictionary.ContainsKey(name))
                {
                    if (audioLogicDebug)
                    {
                        Debug.LogWarning("Playlist with name " + name + " already exists. Overwriting!");
                    }
                    playlistDictionary[name] = newPlaylist;
                }
                else
                {
                    playlistDictionary.Add(name, newPlaylist);
                }

                return newPlaylist;
            }
            if (audioLogicDebug)
            {
                Debug.LogWarning(name + " playlist creation went wrong. The name is already taken by a ClipAudio in the ClipsLibrary or the list of track is empty");
            }
            return null;
        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            return null;
        }
    }
    #endregion

    #region Get&Set
    private ClipAudio _GetClip(string clipName)
    {
        try
        {
            if (audioClips.ContainsKey(clipName))
            {
                return audioClips[clipName];
            }
            return null;
        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            return null;
        }
    }

    private AudioPlaylist _GetPlaylist(string playlistName)
    {
        try
        {
            if (playlistDictionary.ContainsKey(playlistName))
            {
                return playlistDictionary[playlistName];
            }
            return null;
        }
        catch (Exception e)
        {
            // Print the exception.
            Debug.Log(e.ToString());
            return null;
        }
    }
    #endregion

    #endregion
}
