/*
 * Holds every clip and playlist, keeps names unique across both by appending a counter, and drops
 * playlist tracks whose clip is gone.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class stores all sounds that are used in game and playlists
/// </summary>
[System.Serializable]
public class ClipsLibrary : ScriptableObject
{
	public List<ClipAudio> clipsList;
	public List<AudioPlaylist> playlistList;

	[SerializeField]
	int uniqueCounter;
	public string UniqueCounter
	{
		get
		{
			// Each read increments and stores the counter, so no two reads return the same text,
			// and any read uses up a number.
			uniqueCounter++;
			return uniqueCounter.ToString();
		}
	}

	public void OnEnable()
	{
		if (clipsList == null)
		{
			clipsList = new List<ClipAudio>();
		}

		if (playlistList == null)
		{
			playlistList = new List<AudioPlaylist>();
		}

		hideFlags = HideFlags.NotEditable;
	}

	public string CheckUniquePlaylistName(string nameToCheck)
	{
		if (!string.IsNullOrEmpty(nameToCheck))
		{
			// The playlist being named is already in the list, so only more than one match counts;
			// a clash with any clip counts too. For example, "Music" with the counter at 4 becomes
			// "Music5", and an empty name becomes the bare counter.
			if (clipsList.Exists(c => string.Equals(c.clipName, nameToCheck)) || playlistList.FindAll(p => string.Equals(p.playlistName, nameToCheck)).Count > 1)
			{
				nameToCheck += UniqueCounter;
			}
		}
		else
		{
			nameToCheck = UniqueCounter;
		}

		return nameToCheck;
	}

	public string CheckUniqueClipName(string nameToCheck)
	{
		if (!string.IsNullOrEmpty(nameToCheck))
		{
			// Any clip or playlist that already has the name counts as a clash.
			if (playlistList.Exists(p => string.Equals(p.playlistName, nameToCheck)) || clipsList.FindAll(c => string.Equals(c.clipName, nameToCheck)).Count > 0)
			{
				nameToCheck += UniqueCounter;
			}
		}
		else
		{
			nameToCheck = UniqueCounter;
		}

		return nameToCheck;
	}

	public void CheckPlaylistIntegrity()
	{
		for (int i = 0; i < playlistList.Count; i++)
		{
			for (int j = 0; j < playlistList[i].playlist.Count; j++)
				if (!clipsList.Exists(c => string.Equals(c.clipName, playlistList[i].playlist[j].clipName)))
				{
					playlistList[i].playlist.RemoveAt(j);
					// Steps back so the item that slid into slot j is checked as well.
					j--;
				}
		}
	}
}
