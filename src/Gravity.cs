/*
 * Holds one public gravity vector, set in the Inspector.
 */
using UnityEngine;

public class Gravity : MonoBehaviour {

	public Vector3 gravity;
	
}
