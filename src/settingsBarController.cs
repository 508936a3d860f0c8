/*
 * Runs a scene's settings bar: Awake picks a localized email body, Start finds the fader, UI
 * camera and snapshot preview by tag, and the public methods handle home, reset, back key,
 * snapshot, email and save-to-gallery. OnSnapShotSender hides the UI camera, writes the screen to
 * Screenshot.png under persistentDataPath and then messages the preview object to show it. OnEmail
 * attaches that same file and OnDisk copies it to the gallery, so both rely on a snapshot having
 * been written first.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using System;
using System.IO;

public class settingsBarController : MonoBehaviour
{
	/*------------------------------
		PRIVATE VARS
	------------------------------*/
	public TweenAlpha fadeToBlack;
	private string sceneToReset;
	private GameObject myImage;
	private Camera UICamera;
	public string emailTitle;
	public string emailMessage;
	private WWW www;
	private string filename;
	private bool isRunning;
	private TextAsset emailAsset;
	public string country;
	
	
	/*------------------------------
		MONO METHODS
	------------------------------*/
	
	private void Awake()
	{
		// GetString returns an empty string when the key is missing, which matches none of the
		// country checks below, so the English text is used unless the language is Korean, Thai or
		// Slovenian.
		country = PlayerPrefs.GetString("CountryCode");
		
		// The branches are tried in order, and where a country is tested both it and the language
		// must match: Spanish with country MX, or French outside CA, gets the English message.
		if (Application.systemLanguage == SystemLanguage.Korean)
		{
			emailAsset = (TextAsset)Resources.Load ("KR/emailkr", typeof(TextAsset));// this loads the text file from the resources folder!
			emailMessage = emailAsset.text;
		}
		else if (Application.systemLanguage == SystemLanguage.Chinese && country == "CN")
		{
			emailAsset = (TextAsset)Resources.Load ("CN/emailcn", typeof(TextAsset));// this loads the text file from the resources folder!
			emailMessage = emailAsset.text;
		}
		
		else if (Application.systemLanguage == SystemLanguage.Chinese && (country == "TW" || country == "HK"))
		{
			emailAsset = (TextAsset)Resources.Load ("TW/emailtw", typeof(TextAsset));// this loads the text file from the resources folder!
			emailMessage = emailAsset.text;
		}
		
		else if (Application.systemLanguage == SystemLanguage.Thai)
		{
			emailAsset = (TextAsset)Resources.Load ("TH/emailth", typeof(TextAsset));// this loads the text file from the resources folder!
			emailMessage = emailAsset.text;
		}
		
		else if (Application.systemLanguage == SystemLanguage.Slovenian)
		{
			emailAsset = (TextAsset)Resources.Load ("SI/emailsi", typeof(TextAsset));// this loads the text file from the resources folder!
			emailMessage = emailAsset.text;
		}
		
		else if (Application.systemLanguage == SystemLanguage.Spanish && country == "ES")
		{
			emailMessage ="Este es mi correo electrónico de la aplicación de Realidad Aumentada iCiencia";
		}
		
		else if (Application.systemLanguage == SystemLanguage.French && country == "CA")
		{
			emailMessage ="Ceci est mon courriel de l’application de Réalité augmentée de iScienceAR !";
		}
		else
		{
			emailMessage = "This is my email from iScienceAR Augmented Reality App!";
		}
		
	}
	
	
	private void Start()
	{
		// Objects tagged fader, NGUICamera and snapshot must exist in the scene; otherwise the
		// lookup returns null and the chained GetComponent throws.
		fadeToBlack = GameObject.FindGameObjectWithTag("fader").GetComponent<TweenAlpha>();
		sceneToReset = Application.loadedLevelName;
		UICamera = GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<Camera>();
		myImage = GameObject.FindGameObjectWithTag("snapshot");
	}
	
	private void Update()
	{
		if(Application.platform == RuntimePlatform.Android) 
		{
			// StartCoroutine runs resetBool up to its first yield at once, so isRunning is already
			// set when later frames check it.
			if(Input.GetKey(KeyCode.Escape) && !isRunning)
			{
				StartCoroutine(resetBool());
				EtceteraAndroid.showProgressDialog(String.Empty,String.Empty);
				
				// AR04 and AR06 return to the AR camera scene; every other scene goes to the main
				// menu.
				if(Application.loadedLevelName == "AR04")
				{
					Application.LoadLevel("ARCameraScene");
				}
				else if (Application.loadedLevelName == "AR06")
				{
					Application.LoadLevel("ARCameraScene");
				}
				else
				{
					Application.LoadLevel("mainMenu");
				}
			}
		}
		
	}
	
	public void OnHomeMain()
	{
		fadeToBlack.PlayForward();
		// The tween calls OnHome on this object by name when the fade finishes, which is how the
		// private OnHome is reached.
		fadeToBlack.eventReceiver = gameObject;
		fadeToBlack.callWhenFinished = "OnHome";
	}
	
	private void OnHome()
	{
		if(Application.loadedLevelName == "AR04")
		{
			// Only the AR scenes show a progress dialog before loading.
			EtceteraAndroid.showProgressDialog(String.Empty,String.Empty);
			Application.LoadLevel("ARCameraScene");
		}
		else if (Application.loadedLevelName == "AR06")
		{
			EtceteraAndroid.showProgressDialog(String.Empty,String.Empty);
			Application.LoadLevel("ARCameraScene");
		}
		else
		{
			Application.LoadLevel("mainMenu");
		}
	}
	
	public void OnReset()
	{
		EtceteraAndroid.showProgressDialog(string.Empty,string.Empty);
		Application.LoadLevel(sceneToReset);
	}
	
	public void OnEmail()
	{
		StartCoroutine(OnEmailClicked());
	}
	
	public void OnDisk()
	{
		StartCoroutine(OnDiskClicked());
	}
	
	public void OnSnapShotSender()
	{
		StartCoroutine(OnSnapShot());
	}
	
	IEnumerator OnEmailClicked()
	{
		string DocumentsPath = Application.persistentDataPath;
		yield return new WaitForSeconds(0.1f);
		EtceteraAndroid.showEmailComposer(string.Empty,emailTitle,emailMessage,true,DocumentsPath + "/Screenshot.png");
	}
	
	IEnumerator OnDiskClicked()
	{
		yield return new WaitForSeconds(1);
		
		EtceteraAndroid.showProgressDialog(string.Empty,string.Empty);
		
		yield return new WaitForSeconds(1);
		
		string imagePath = Application.persistentDataPath + "/Screenshot.png";
		// Names the copy with a timestamp of day-month-year, then hours.minutes.seconds, where the
		// single s format leaves seconds unpadded.
		filename = string.Format("{0}_{1:dd-MM-yy_HH.mm.s}.png", "iScienceAR", System.DateTime.Now);
		
		yield return new WaitForEndOfFrame();
		
		// Either way the progress dialog opened above is hidden; on failure an alert is shown
		// first.
		if(EtceteraAndroid.saveImageToGallery(imagePath, filename))
		{
			EtceteraAndroid.hideProgressDialog();
		}
		else
		{
			EtceteraAndroid.showAlert("Error!", "Something went wrong, please try again", "Dismiss");
			EtceteraAndroid.hideProgressDialog();
		}
	}
	
	IEnumerator OnSnapShot()
	{
		EtceteraAndroid.showProgressDialog(string.Empty,string.Empty);
		
		if (UICamera != null)
		{
			// Disabling the UI camera keeps the interface out of the captured pixels.
			UICamera.enabled = false;
			
			if(File.Exists(Application.persistentDataPath + "/Screenshot.png"))
			{
				File.Delete(Application.persistentDataPath + "/Screenshot.png");
			}
			
			// ReadPixels copies the frame buffer, so it waits until the frame without the UI has
			// finished rendering.
			yield return new WaitForEndOfFrame();
			
			var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			tex.Apply();
			
			yield return new WaitForEndOfFrame();
			
			byte[] bytes = tex.EncodeToPNG();
			GameObject.Destroy(tex);
			
			File.WriteAllBytes(Application.persistentDataPath + "/Screenshot.png", bytes);
			
			yield return new WaitForEndOfFrame();
			UICamera.enabled = true;
			yield return new WaitForEndOfFrame();
			// The preview object's OnScreenShot reloads this file, displays it and hides the
			// progress dialog shown at the start.
			myImage.SendMessage("OnScreenShot");
		}
	}
	
	IEnumerator resetBool()
	{
		isRunning = true;
		yield return new WaitForSeconds(0.3f);
	}
}
