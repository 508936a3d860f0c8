/*
 * Keeps this object facing the main camera, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TreeLookAt : MonoBehaviour 
{
	void Update () 
	{
		 transform.LookAt(Camera.main.transform,Vector3.up);
	}
}
