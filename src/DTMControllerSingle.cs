/*
 * Measures how long this object exists in a level and keeps a running total across sessions. Start
 * loads the level's saved seconds and count from PlayerPrefs and starts a stopwatch; OnDestroy
 * adds the elapsed time, counts stays over one second, and writes both back.
 */
using UnityEngine;

using System.Diagnostics;

public class DTMControllerSingle : MonoBehaviour {
	bool savedHit = false;
	float timer =0;
	int counter=0;
	Stopwatch s;
	bool firstRun=true;

	void Start () {
		s = new Stopwatch();
		timer = 0;
		counter=0;
		firstRun=false; // no launch event to ignore: the scene's one destroy saves
		s.Reset();
		s.Start();
		if(counter==0)
		{
			
			if(PlayerPrefs.HasKey("iScienceAR_"+Application.loadedLevelName+"timer"))
				timer=PlayerPrefs.GetFloat("iScienceAR_"+Application.loadedLevelName+"timer");
			if(PlayerPrefs.HasKey("iScienceAR_"+Application.loadedLevelName+"counter"))
				counter=PlayerPrefs.GetInt("iScienceAR_"+Application.loadedLevelName+"counter");
		}
	}

	void OnDestroy()
	{
		s.Stop();
		// Integer division drops the fraction: 2500 ms adds 2 seconds, and anything under 1000 ms
		// adds nothing.
		timer=timer+s.ElapsedMilliseconds/1000;
		if(s.ElapsedMilliseconds>1000)
		{
			counter++;
			savedHit=true;
		}
		if (!firstRun){
			UnityEngine.Debug.Log("ImageTarget iScienceAR_"+Application.loadedLevelName+" last detected duration : "+s.ElapsedMilliseconds/1000+" seconds.");
			UnityEngine.Debug.Log("Detected "+counter+" times since application launch, total detected duration: "+timer+" seconds ");
			PlayerPrefs.SetFloat ("iScienceAR_"+Application.loadedLevelName+"timer", timer);
			PlayerPrefs.SetInt ("iScienceAR_"+Application.loadedLevelName+"counter", counter);
		}
		firstRun=false;
	}
}
