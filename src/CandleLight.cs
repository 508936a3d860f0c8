/*
 * Flickers the attached light by now and then picking a random intensity near its starting value.
 */
using UnityEngine;

public class CandleLight : MonoBehaviour {
	
	private float lightoriginal;
	
	public float amount = 1f;
	public int flickerSpeed = 10;
	
	void Start () {
		lightoriginal = light.intensity;
	}
	
	// Update is called once per frame
	void Update () {
		// The integer Range excludes its maximum, so with 10 it yields 1 to 9 and the intensity
		// changes on about one frame in nine.
		if(Random.Range(1, flickerSpeed) == 1)
		{
			light.intensity = Random.Range(lightoriginal - amount, lightoriginal +amount);
		}
	}
}
