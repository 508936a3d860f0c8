/*
 * On start, shows a progress dialog with empty title and message, then after timer seconds begins
 * loading sceneName asynchronously.
 */
using UnityEngine;
using System.Collections;

public class sceneLoader : MonoBehaviour {

    public string sceneName;
    public int timer;

	// Use this for initialization
	void Start () {

        Prime31.EtceteraAndroid.showProgressDialog(string.Empty, string.Empty);
        
        StartCoroutine(starter(timer));
	}
    IEnumerator starter(int timer)
    {
        yield return new WaitForSeconds(timer);

        Application.LoadLevelAsync(sceneName);
    }
}
