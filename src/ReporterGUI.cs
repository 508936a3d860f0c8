/*
 * Forwards each OnGUI call to the Reporter component on this object.
 */
using UnityEngine;

public class ReporterGUI:MonoBehaviour{
	void Awake(){	reporter = gameObject.GetComponent<Reporter>();		}
	void OnGUI(){	reporter.OnGUIDraw();								}
	private Reporter reporter;
}
