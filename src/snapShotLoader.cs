/*
 * Shows the saved screenshot: when OnScreenShot runs it reads Screenshot.png from
 * persistentDataPath, puts it on this UITexture, then plays the share window tween in and hides
 * the progress dialog.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class snapShotLoader : MonoBehaviour
{
	/*------------------------------
		PUBLIC VARS
	------------------------------*/
	public GameObject backShareTween;
	
	
	/*------------------------------
		PRIVATE VARS
	------------------------------*/
	private string url;
	private UITexture snapShotTexture;
	private TweenPosition window;
	
	
	/*------------------------------
		MONO METHODS
	------------------------------*/
	private void Start()
	{
		snapShotTexture = gameObject.GetComponent<UITexture>();
		window = backShareTween.GetComponent<TweenPosition>();
	}
	
	IEnumerator OnScreenShot()
	{
		yield return new WaitForEndOfFrame();
		url = "file://" + Application.persistentDataPath + "/Screenshot.png";
		yield return new WaitForSeconds(0.5f);
		
		WWW www = new WWW(url);
		
		yield return www;
		
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error + " texture not loaded");
			// On a load error it restarts itself, retrying with no limit until the file loads.
			StartCoroutine(OnScreenShot());
		}
		else
		{
			yield return new WaitForEndOfFrame();
			snapShotTexture.mainTexture = www.texture;
			yield return new WaitForEndOfFrame();
			window.enabled = true;
			yield return new WaitForEndOfFrame();
			window.Play(true);
			EtceteraAndroid.hideProgressDialog();
		}
	}
}
