/*
 * After timer seconds from start, begins loading sceneName asynchronously, without showing any
 * dialog.
 */
using UnityEngine;
using System.Collections;

public class sceneLoaderAR : MonoBehaviour {

    public string sceneName;
    public int timer;

    /// <summary>
    /// This is set once the coroutine begins, so a repeated call to Start does not start a second
    /// load.
    /// </summary>
    bool isLoading;
    void Start()
    {
        if (!isLoading)
            StartCoroutine(starter(timer));
    }
    IEnumerator starter(int timer)
    {
        isLoading = true;
        yield return new WaitForSeconds(timer);

        Application.LoadLevelAsync(sceneName);
    }

}
