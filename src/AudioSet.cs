using UnityEngine;

/// <summary>
/// Per-clip playback settings that AudioObj.SetAudioSource copies onto its AudioSource. The
/// defaults play a clip at full volume and normal pitch on the Fx channel.
/// </summary>
[System.Serializable]
public class AudioSet
{
	public float volume = 1f;
	public Channel channel = Channel.Fx;
	/// <summary>
	/// Stored in semitones; PitchConversion turns it into the source's pitch, so 0 is normal and
	/// 12 is an octave up.
	/// </summary>
	public float pitch = 0f;
	public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
	public float minDistance = 1f;
	public float dopplerLevel = 1f;
	public float maxDistance = 500f;
	public float spread = 0f;

	public void Reset()
	{
		Reset(new AudioSet());
	}

	public void Reset(AudioSet other)
	{
		volume = other.volume;
		channel = other.channel;
		pitch = other.pitch;
		rolloffMode = other.rolloffMode;
		minDistance = other.minDistance;
		dopplerLevel = other.dopplerLevel;
		maxDistance = other.maxDistance;
		spread = other.spread;
	}

	public static float PitchConversion(float pitch)
	{
		return Mathf.Pow(2f, pitch / 12f);
	}
}
