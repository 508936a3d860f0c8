/*
 * Provides home, reset and screenshot buttons; the screenshot hides the camera found at Start,
 * captures the screen, then saves the image to the gallery.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using System;

public class settingsController : MonoBehaviour
{
	/*------------------------------
		PRIVATE VARS
	------------------------------*/
	private bool isTaken;
	Camera gui;
	
	
	/*------------------------------
		MONO METHODS
	------------------------------*/
	private void Start()
	{
		gui = GameObject.Find("Camera").GetComponent<Camera>();
	}
	
	private void Update()
	{
	}
	
	public void OnHome()
	{
		Application.LoadLevelAsync("mainMenu");
	}
	
	public void OnReset()
	{
		Application.LoadLevelAsync(Application.loadedLevelName);
	}
	
	public void OnCamera()
	{
		// isTaken blocks a second capture until the running one finishes.
		if(!isTaken)
		{
			isTaken = true;
			StartCoroutine(snapshot());
		}
	}
	
	IEnumerator snapshot()
	{
		gui.camera.enabled = false;
		
		Application.CaptureScreenshot("iScience.png");
		
		// The wait gives the capture time to be written before the camera returns and the file is
		// read from persistentDataPath.
		yield return new WaitForSeconds(2.5f);
		
		gui.camera.enabled = true;
		string url = Application.persistentDataPath + "/iScience.png";

		yield return new WaitForSeconds(1.0f);
		
		Debug.Log(url);
		
		EtceteraAndroid.saveImageToGallery(url, "iScience" + DateTime.Now);
		isTaken = false;
	}
}
