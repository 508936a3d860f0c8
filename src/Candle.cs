/*
 * Wobbles the object like a flame by re-tilting it randomly every frame.
 */
using UnityEngine;

public class Candle : MonoBehaviour {
	
	private Vector3 originalEulers;
	private Vector3 newEulers;
	
	public float amount = 5f;
	
	void Start () {
		originalEulers = transform.eulerAngles;
	}
	
	void Update () {
		
		// Offsets start from the stored angles, so they never accumulate, and y stays unchanged.
		newEulers = originalEulers;
		newEulers.x = (Random.Range(-amount, amount)) + originalEulers.x;
		newEulers.z = (Random.Range(-amount, amount)) + originalEulers.z;
		transform.eulerAngles =  newEulers;
	}
}
