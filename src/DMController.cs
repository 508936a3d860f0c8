using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;


/// <summary>
/// This script is attached to ARCamera. 
/// It sends the session data collected while users viewed the ImageTargets.
/// After each DTM usage, users are brought directly to main menu scene.
/// Session data is written to the online server upon exiting each ImageTarget, using Prime31 to hide the progress dialog.
/// Each DTM user session is sent with an MD5 hash built with a secret key so that the server can validate it.
/// </summary>

public class DMController : MonoBehaviour {
	
	public string[] imageTargets;
	public string addScoreURL;
	private string sendData_url;
	public string appName;      	// iScienceAR image targets app
	private string osSystem;
	private string ipNumber;
	private string userDeviceModel;
	private string date;
	private string countryName;
	public string mainSceneToLoad;  // 01_Main_Menu
	
	//the key in MD5 hash - matches the PHP file
	private string currentDTM; //not currently in use but can be if one day needed for security
	private string secretKey = "YOUR_SECRET_KEY";
	
	void Awake () {
		osSystem = "Android";
	}
	void Start () {
		ipNumber = PlayerPrefs.GetString ("IPADDRESS");
		userDeviceModel = SystemInfo.deviceModel;
		// One timestamp per launch is shared by every post and is part of each hash.
		date = DateTime.Now.ToString ("yyyyMMddHHmmss");
		countryName = PlayerPrefs.GetString ("CountryName");	
		
		StartCoroutine (StartData());
	}

	IEnumerator StartData () {
		
		foreach (string imageTargetName in imageTargets) {
			// Entries in imageTargets must match the keys the trackable handler writes, which are
			// "iScienceAR_" plus the scene name.
			if (PlayerPrefs.HasKey (imageTargetName + "counter") && PlayerPrefs.HasKey (imageTargetName + "timer")) {
				
				int counter = PlayerPrefs.GetInt (imageTargetName + "counter");
				float timer = PlayerPrefs.GetFloat (imageTargetName + "timer");
				
				// Sessions with no count, or 3 seconds or less, are not posted and their keys are
				// kept.
				if (counter > 0 && timer > 3f) {
					// Yielding on the post means the keys are deleted only after the request
					// finishes.
					yield return StartCoroutine (PostSession (appName, osSystem, countryName, ipNumber, imageTargetName, PlayerPrefs.GetFloat(imageTargetName + "timer"), counter, userDeviceModel, date, PlayerPrefs.GetInt (imageTargetName + "Shared")));
					
					PlayerPrefs.DeleteKey (imageTargetName + "timer");
					PlayerPrefs.DeleteKey (imageTargetName + "counter");
					PlayerPrefs.DeleteKey (imageTargetName + "Shared");
				}
			}
	
			else {
				Debug.Log ("No session data for ImageTarget " + imageTargetName + " since last application launch");
				Prime31.EtceteraAndroid.hideProgressDialog();
			}
		}
		
		yield return null;
		Application.LoadLevel (mainSceneToLoad);
	}

	IEnumerator PostSession(string appName,string osSystem,string countryName,string  ipNumber, string imageTargetname, float timer,int counter,string userDeviceModel,string date, int shared){		
		
		string myCounter = counter.ToString();
		
		// (int) truncates before dividing, so fractions of a second are dropped. Example: 3725.9 s
		// gives hours 1, minutes 62 - 60 = 2, seconds 3725 - 3600 - 120 = 5, so the timer reads
		// "01:02:05".
		int hours = (int)timer / 3600;         
		string myHours = hours.ToString();
		Debug.Log( myHours );
		
		int minutes = (int)timer / 60 - hours * 60; 
		string myMinutes =  minutes.ToString();
		Debug.Log( myMinutes );
		
		int seconds = ((int)timer - hours * 3600) - minutes * 60;
		string mySeconds = seconds.ToString();
		Debug.Log( mySeconds );
		
		string myTimer = string.Format ("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
		
		// The server can only validate the hash if the fields are joined in this exact order with
		// no separators, and the secret key comes last. Shared is appended as its decimal text.
		string hash = md5Functions.Md5Sum(appName + osSystem + countryName + ipNumber + imageTargetname + myTimer + myCounter + userDeviceModel + date + shared + secretKey); //adds number of shares to database as well
		
		// Every parameter starts with '&', so addScoreURL must already end in a query string.
		// Counter and Shared are integers and need no escaping.
		string sendData_url = addScoreURL
			+ "&AppName=" + WWW.EscapeURL(appName)
				+ "&OS=" + WWW.EscapeURL(osSystem)
				+ "&Country=" + WWW.EscapeURL(countryName)
				+ "&IP=" + WWW.EscapeURL(ipNumber)
				+ "&Marker=" + WWW.EscapeURL(imageTargetname)
				+ "&Timer=" + WWW.EscapeURL(myTimer)
				+ "&Counter=" + counter
				+ "&Device=" + WWW.EscapeURL(userDeviceModel)
				+ "&Date=" + WWW.EscapeURL(date)
				+ "&Shared=" + shared //adds number of shares to database
			    + "&hash=" + hash;
			
		
		Debug.Log ("sendData_url : " + sendData_url);
		
			
		WWW hs_post = new WWW(sendData_url);
		yield return hs_post;
		
		Debug.Log ("Loading main menu, Allowed");
		// On a failed request the menu is loaded at once and StartData stops, so the session's keys
		// are kept and sent at the next launch. Otherwise the loop moves on to the next target.
		if(!String.IsNullOrEmpty(hs_post.error)) {
			Prime31.EtceteraAndroid.hideProgressDialog();
			Application.LoadLevel (mainSceneToLoad);
			StopAllCoroutines();
		}
	} //end of IEnumerator PostSession method
} //end of DMController class
