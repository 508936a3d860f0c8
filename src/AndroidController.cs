/*
 * Shows a native quit-confirmation alert on Android when the Escape (back) key is pressed, and
 * quits the application if the quit button is chosen. Awake picks the four alert strings once,
 * from the system language and a stored country code, either by loading localized text assets or
 * by using inline strings. Update opens the alert, and the alert's click event comes back through
 * OnAlertButtonClicked, which matches the returned title against the same strings. isQuit is
 * shared by Update, the delay coroutine and the click handler to throttle repeated alerts.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class AndroidController : MonoBehaviour 
{
	/// <summary>
	/// Set to true while the 0.3 second delay runs, so that a held Escape key, which GetKey reports
	/// on every frame, does not open an alert on every frame.
	/// </summary>
	private bool			isQuit;
	private TextAsset		dismissAsset;
	private TextAsset		quitAsset;
	private TextAsset		quitMessageAsset;
	private TextAsset		attentionAsset;
	
	private string			dismissText;
	private string			quitText;
	private string			quitMessageText;
	private string			attentionText;
	
	public string country;
	
	void OnEnable ()
	{
		// Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled or destroyed
		// controller from receiving alert clicks.
		EtceteraAndroidManager.alertButtonClickedEvent +=OnAlertButtonClicked;
	}
	
	void OnDisable ()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -=OnAlertButtonClicked;
	}


	void Awake () 
	{
		// When no CountryCode has been stored, GetString returns an empty string, so only the
		// Korean, Thai or Slovenian branches or the English fallback can match.
		country = PlayerPrefs.GetString("CountryCode");
		
		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			// 韓國語化
			dismissAsset 		= Resources.Load("KR/dismisskr") as TextAsset;
			quitAsset			= Resources.Load("KR/quitkr") as TextAsset;
			quitMessageAsset	= Resources.Load("KR/quitmessagekr") as TextAsset;
			attentionAsset		= Resources.Load("KR/attentionkr") as TextAsset;
			
			dismissText				= dismissAsset.text;
			quitText				= quitAsset.text;
			quitMessageText			= quitMessageAsset.text;
			attentionText			= attentionAsset.text;
		}
		else if(Application.systemLanguage == SystemLanguage.French && country == "CA")
		{
			dismissText				= "Fermer";
			quitText				= "QUITTER";
			quitMessageText			= "Voulez-vous quitter ?";
			attentionText			= "Attention !";
		}
		else if(Application.systemLanguage == SystemLanguage.Chinese && country == "CN")
		{
			dismissAsset 		= Resources.Load("CN/dismisscn") as TextAsset;
			quitAsset			= Resources.Load("CN/quitcn") as TextAsset;
			quitMessageAsset	= Resources.Load("CN/quitmessagecn") as TextAsset;
			attentionAsset		= Resources.Load("CN/attentioncn") as TextAsset;
			
			dismissText				= dismissAsset.text;
			quitText				= quitAsset.text;
			quitMessageText			= quitMessageAsset.text;
			attentionText			= attentionAsset.text;
		}
		else if(Application.systemLanguage == SystemLanguage.Chinese && (country == "HK" || country == "TW"))
		{
			dismissAsset 		= Resources.Load("TW/dismisstw") as TextAsset;
			quitAsset			= Resources.Load("TW/quittw") as TextAsset;
			quitMessageAsset	= Resources.Load("TW/quitmessagetw") as TextAsset;
			attentionAsset		= Resources.Load("TW/attentiontw") as TextAsset;
			
			dismissText				= dismissAsset.text;
			quitText				= quitAsset.text;
			quitMessageText			= quitMessageAsset.text;
			attentionText			= attentionAsset.text;
		}
		else if(Application.systemLanguage == SystemLanguage.Spanish && country == "ES")
		{
			dismissText				= "Descartar";
			quitText				= "SALIR";
			quitMessageText			= "¿Quieres salir de la aplicación?";
			attentionText			= "¡Atención!";
		}
		else if(Application.systemLanguage == SystemLanguage.Thai)
		{
			dismissAsset 		= Resources.Load("TH/dismissth") as TextAsset;
			quitAsset			= Resources.Load("TH/quitth") as TextAsset;
			quitMessageAsset	= Resources.Load("TH/quitmessageth") as TextAsset;
			attentionAsset		= Resources.Load("TH/attentionth") as TextAsset;
			
			dismissText				= dismissAsset.text;
			quitText				= quitAsset.text;
			quitMessageText			= quitMessageAsset.text;
			attentionText			= attentionAsset.text;
		}
		else if(Application.systemLanguage == SystemLanguage.Slovenian)
		{
			dismissAsset 		= Resources.Load("SI/dismisssi") as TextAsset;
			quitAsset			= Resources.Load("SI/quitsi") as TextAsset;
			quitMessageAsset	= Resources.Load("SI/quitmessagesi") as TextAsset;
			attentionAsset		= Resources.Load("SI/attentionsi") as TextAsset;
			
			dismissText				= dismissAsset.text;
			quitText				= quitAsset.text;
			quitMessageText			= quitMessageAsset.text;
			attentionText			= attentionAsset.text;
		}
		else
		{
			dismissText				= "Dismiss";
			quitText				= "QUIT";
			quitMessageText			= "Do you want to quit the application?";
			attentionText			= "Attention!";
		}
	}
	
	void Update () 
	{
		// exit key button
		if( Input.GetKey(KeyCode.Escape) && !isQuit )
		{
			// StartCoroutine runs runningDelay up to its first yield at once, so isQuit is already
			// true before the alert is shown.
			StartCoroutine(runningDelay());
			EtceteraAndroid.showAlert (attentionText, quitMessageText, quitText, dismissText);
		}	
	}
	
	IEnumerator runningDelay()
	{
		isQuit = true;
	
		// While Escape stays held, the alert is shown again about every 0.3 seconds, each time
		// this wait ends.
		yield return new WaitForSeconds(0.3f);
		
		isQuit = false;
	}
	public void OnAlertButtonClicked (string buttonTitle) 
	{
		// Buttons are told apart only by their title text, so dismissText and quitText must differ
		// and must equal the titles passed to showAlert.
		if(buttonTitle == dismissText)
		{
			isQuit = false;
		}
		
		if(buttonTitle == quitText)
		{
			isQuit = false;
			Application.Quit();
		}
	}
}
