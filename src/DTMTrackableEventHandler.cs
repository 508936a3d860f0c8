using UnityEngine;
using System.Diagnostics;
using Vuforia;

/// <summary>
/// Saves data as variables of PlayerPrefs when user leaves the ImageTarget view or the ImageTargets( for success; for the case of exit by button)
/// Will also work when a new ImageTarget is being loaded
/// For each user session, a series of variables are saved under PlayerPrefs and refreshed whenever the user loads that specific ImageTarget.
/// </summary>
  
public class DTMTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    private TrackableBehaviour mTrackableBehaviour;
	
	private bool savedHit=false;   	  	// tells if the OnApplicationQuit count is needed
	private float timer=0;            	// total detection time
	private int counter=0;            	// total detection count
	private Stopwatch s;              	// tells us how long we are viewing this ImageTarget
    /// <summary>
    /// The first lost or destroy event never writes PlayerPrefs. Only later events store the
    /// totals.
    /// </summary>
    private bool firstRun = true;       // ignore the application launch itself in followup times this ImageTarget is detected
	
    void Start()
    {
		s=new Stopwatch();
		timer=0;
		counter=0;
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
		firstRun=true; //ignore first time detection value
    }

    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED  || // found in current frame
            newStatus == TrackableBehaviour.Status.TRACKED  ||  // tracked in current frame
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)  // can't be tracked in current frame, but not lost
        {
            OnTrackingFound();
        }
        else
        {
			OnTrackingLost();
        }
    }
    
    private void OnTrackingFound()
    {		
		// Reset before Start so each view is timed on its own rather than added to the last one.
		s.Reset();
		s.Start();

		// While counter is 0, the totals saved for this scene are loaded so the new views add to
		// them. A saved counter of 0 is reloaded on every find.
		if (counter == 0) {
			if (PlayerPrefs.HasKey ("iScienceAR_" + Application.loadedLevelName + "timer")) {
				timer = PlayerPrefs.GetFloat ("iScienceAR_" + Application.loadedLevelName + "timer");
			}
	
			if (PlayerPrefs.HasKey ("iScienceAR_" + Application.loadedLevelName + "counter")) {
				counter = PlayerPrefs.GetInt ("iScienceAR_" + Application.loadedLevelName + "counter");
			}
		}

	    Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
        
        // Enable rendering: (to make the AR content show up when it is detected)
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }
        
        // Enable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }
        
        UnityEngine.Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
    }
    
    
    private void OnTrackingLost()
    {

		s.Stop();
		// ElapsedMilliseconds is a long, so dividing by 1000 truncates to whole seconds. For
		// example, 2999 ms adds 2.
		timer += s.ElapsedMilliseconds/1000;
		
		// Only views longer than one second add to the count.
		if (s.ElapsedMilliseconds > 1000) {
			counter++;
			savedHit = true;
		}

        if (!firstRun) 
        {
			UnityEngine.Debug.Log("ImageTarget iScienceAR_" + Application.loadedLevelName + " last detected duration : " + s.ElapsedMilliseconds/1000 + " seconds.");
			UnityEngine.Debug.Log("Detected " + counter + " times since application launch, total detected duration: " + timer + " seconds ");
			
			// The key depends on the scene name only, so every handler in the scene shares the
			// same totals.
			PlayerPrefs.SetFloat("iScienceAR_" + Application.loadedLevelName + "timer", timer);
	    	PlayerPrefs.SetInt("iScienceAR_" + Application.loadedLevelName + "counter", counter);
        }

        firstRun = false;
		s.Reset(); // the ended view is added: OnDestroy adds only a view still in progress

       	Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        // Disable rendering: (make in invisible when another ImageTarget appears)
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }
        
        // Disable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }
        
		UnityEngine.Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }
    
	
	void OnApplicationQuit() {
		// Adds one more view here only when no lost event has counted one yet.
		if (s.ElapsedMilliseconds > 1000 && !savedHit) {
			counter++;
		}
	}
	
	/// <summary>
	/// Saves a view still in progress when the scene unloads, using the same rules as a lost event.
	/// </summary>
	void OnDestroy(){
		s.Stop();
		timer+=s.ElapsedMilliseconds/1000;
		if (s.ElapsedMilliseconds > 1000) {
			counter++;
			savedHit=true;
		}

        if (!firstRun)
        {
            UnityEngine.Debug.Log("ImageTarget iScienceAR_" + Application.loadedLevelName + " last detected duration : " + s.ElapsedMilliseconds / 1000 + " seconds.");
            UnityEngine.Debug.Log("Detected " + counter + " times since application launch, total detected duration: " + timer + " seconds ");
			
			PlayerPrefs.SetFloat("iScienceAR_" + Application.loadedLevelName + "timer", timer);
	    	PlayerPrefs.SetInt("iScienceAR_" + Application.loadedLevelName + "counter", counter);
			
        }

        firstRun = false;
	}	
}
