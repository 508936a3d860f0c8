// Stand-in for Unity's audio: an AudioSource's clock runs with frames and pitch and stops at the
// clip's end unless looping; each Play and PlayOneShot prints a line. AudioClip takes its length
// from a .wav header. No sound is made.
using System;
using System.IO;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float time;
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public float dopplerLevel = 1f;
		public float spread;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			Console.WriteLine("[audio] " + name + " plays " + (clip == null ? "nothing" : clip.name));
		}

		public void Pause() { isPlaying = false; }

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			Console.WriteLine("[audio] " + name + " plays one shot " + (clip == null ? "nothing" : clip.name) + " at volume " + volumeScale);
		}

		internal void Advance(float seconds)
		{
			if (!isPlaying) return;
			time += seconds * pitch;
			if (time < clip.length) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else Stop();
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public int frequency { get; private set; }
		public int channels { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
		}

		/// <summary>Reads the format and data chunks of a RIFF wave file for the clip's length.</summary>
		internal static AudioClip FromWav(string path)
		{
			var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(path) };
			using (var r = new BinaryReader(File.OpenRead(path)))
			{
				r.ReadBytes(12);
				int byteRate = 0;
				while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
				{
					string id = new string(r.ReadChars(4));
					int size = r.ReadInt32();
					if (id == "fmt ")
					{
						r.ReadInt16();
						clip.channels = r.ReadInt16();
						clip.frequency = r.ReadInt32();
						byteRate = r.ReadInt32();
						r.ReadBytes(size - 12);
					}
					else if (id == "data")
					{
						clip.length = byteRate > 0 ? (float)size / byteRate : 0f;
						break;
					}
					else r.ReadBytes(size);
				}
			}
			return clip;
		}
	}
}
