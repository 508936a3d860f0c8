/*
 * Hides the Android progress dialog on Awake, and OnNext loads sceneToLoad by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Z_SceneLoader : MonoBehaviour {

	public string sceneToLoad;

	void Awake()
	{
		Prime31.EtceteraAndroid.hideProgressDialog();

	}

	public void OnNext()
	{
		Application.LoadLevel(sceneToLoad);
	}


}
