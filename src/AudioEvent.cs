using UnityEngine;

/// <summary>
/// Serializable lets Unity save these fields and show them in the Inspector when nested.
/// </summary>
[System.Serializable]
public class AudioEvent{
	public string clipName;		// What clip to play
	public AudioEmitterOption emitSoundAt;	// Where the sound should be emitted. Used for 3D Sounds only.
	public AudioSet audioSetOverride;	// To play a one-off clip or overriding the begin emit sound 
	public bool toggleAudioSetOverride;	// Toggle whether to use audioSetOverride variable for playing clip instead of clipName
	public int maxCapped;			// Number of overlapping clip that can be played. 
}
