// Stand-in for the Reporter in-game log viewer: it keeps the logged lines and draws them as labels.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	readonly List<string> lines = new List<string>();

	void Awake() { Application.logMessageReceived += Keep; }
	void OnDestroy() { Application.logMessageReceived -= Keep; }
	void Keep(string condition, string stackTrace, LogType type) { lines.Add(condition); }

	public void OnGUIDraw()
	{
		for (int i = 0; i < lines.Count; i++) GUI.Label(new Rect(0, i * 20, Screen.width, 20), lines[i]);
	}
}
