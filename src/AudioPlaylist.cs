/*
 * Serializable list of ClipAudio tracks with the settings AudioObj reads when playing it: fade
 * time, play option and start track.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AudioPlaylist
{
	public float fadeTime;
	public bool crossFade;

	[SerializeField]
	public PlaylistOption option;
	public List<ClipAudio> playlist;
	public int startTrack;
	[SerializeField]
	public string playlistName;

	public AudioPlaylist(string name)
	{
		// A null or empty name becomes "Playlist" plus a new GUID, so each unnamed playlist gets a
		// distinct name.
		if (string.IsNullOrEmpty(name))
		{
			playlistName = "Playlist" + System.Guid.NewGuid().ToString();
		}
		else
		{
			playlistName = name;
		}

		playlist = new List<ClipAudio>();
	}

	public AudioPlaylist(string name, List<ClipAudio> playlist)
	{
		if (string.IsNullOrEmpty(name))
		{
			playlistName = "Playlist" + System.Guid.NewGuid().ToString();
		}
		else
		{
			playlistName = name;
		}

		// Keeps a reference to the caller's list, so later changes to that list show in this
		// playlist.
		this.playlist = playlist;
	}

	public override string ToString()
	{
		string storage = string.Empty;

		for (int i = 0; i < playlist.Count; i++)
		{
			storage += playlist[i].clipName + " ";
		}

		return string.Format("[AudioPlaylist {0} : \n {1}]", playlistName, storage);
	}

	public void Move(int index, int newIndex)
	{
		// Swaps the two entries rather than shifting those in between; only newIndex is
		// range-checked, and when it is out of range nothing happens.
		if (newIndex >= 0 && newIndex < playlist.Count)
		{
			ClipAudio temp = playlist[newIndex];
			playlist[newIndex] = playlist[index];
			playlist[index] = temp;
		}
	}
}
