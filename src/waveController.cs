/*
 * Moves the object along a bouncing path in its parent's space, driven by elapsed time.
 */
using UnityEngine;

public class waveController : MonoBehaviour
{
	/*------------------------------
		PRIVATE VARS
	------------------------------*/
	private float index;
	private float amplitudeX = 10.0f;
	private float amplitudeY = 5.0f;
	private float omegaX = 1.0f;
	private float omegaY = 5.0f;
	
	
	/*------------------------------
		MONO METHODS
	------------------------------*/
	public void Update() 
	{
		index += Time.deltaTime;
		float x = amplitudeX * Mathf.Cos(omegaX * index);
		// Abs folds the sine into bounces from 0 to 5 every π/5 ≈ 0.63 s, while x sweeps ±10 every
		// 2π ≈ 6.3 s.
		float y = Mathf.Abs (amplitudeY * Mathf.Sin(omegaY * index));
		transform.localPosition = new Vector3(x, y, 0);
	}
}
