/*
 * Asset pairing an AudioClip with a name and AudioSet play settings, plus a row wrapper used by
 * the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ClipAudio : ScriptableObject
{
	public string clipName;
	public AudioSet audioSet;
	public AudioClip audioClip;

	void OnEnable()
	{
		// set defaults
		if (audioSet == null)
			audioSet = new AudioSet();
	}
}

[System.Serializable]
public class ClipAudioEditor
{
	public ClipAudio runtimeClip;
	public bool rowSelected;
	public bool toggleWave;
	public Rect rectGUI;
}
