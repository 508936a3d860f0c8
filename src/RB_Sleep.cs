using UnityEngine;

/// <summary>
/// Puts the attached rigidbody to sleep once at start.
/// </summary>
public class RB_Sleep : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		this.rigidbody.Sleep();
	}
}
