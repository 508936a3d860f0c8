/*
 * Each frame, a two-finger pinch grows or shrinks this object's local scale uniformly by the
 * change in finger distance times factor. minScale and maxScale bound the magnitude of the scale
 * vector, not each axis.
 */
using UnityEngine;

public class ZoomPitch : MonoBehaviour {

	public float minScale;
	public float maxScale;
	public float factor;
	public float magnitude;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// This is the length of the scale vector, so a uniform scale of 1 reads about 1.73.
		magnitude = gameObject.transform.localScale.magnitude;
		
		if (Input.touchCount == 2)
		{
        	Touch touchZero = Input.GetTouch(0);
        	Touch touchOne = Input.GetTouch(1);
		
			// Subtracting deltaPosition gives each touch's position last frame, so the difference
			// of the two distances is this frame's pinch change.
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
        	Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

        	float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
        	float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

	        float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;
			
			// Limits are checked before the step, so one step can overshoot. With factor 0.01 and
			// a diff of -20, each axis drops by 0.2 even when the magnitude is barely above
			// minScale.
			if(gameObject.transform.localScale.magnitude >= minScale && deltaMagnitudeDiff <= 0)
			{
				gameObject.transform.localScale += new Vector3(deltaMagnitudeDiff * factor, deltaMagnitudeDiff * factor, deltaMagnitudeDiff * factor);
			}
			if(gameObject.transform.localScale.magnitude <= maxScale && deltaMagnitudeDiff > 0)
			{
				gameObject.transform.localScale += new Vector3(deltaMagnitudeDiff * factor, deltaMagnitudeDiff * factor, deltaMagnitudeDiff * factor);	
			}
		}
	}
}
