/*
 * Every frame sets the Rigidbody's mass to twice, and its angular drag to 1.2 times, the magnitude
 * of the local scale. A two-finger pinch rescales the object only while isZooming is on, and
 * OnSize must be called from the toggle to set that flag.
 */
using UnityEngine;

public class ZoomPitchMass : MonoBehaviour {

	public float minScale;
	public float maxScale;
	public float factor;
	public float magnitude;
	public float currentMass;
	public float currentDrag;
	bool isZooming;
	public UIToggle sizeButton;

	void Update () {
		
		magnitude = gameObject.transform.localScale.magnitude;
		
		// For example, scale (1,1,1) gives magnitude about 1.73, mass about 3.46 and angular drag
		// about 2.08. This runs even when not zooming, and requires a Rigidbody on this object.
		currentMass = magnitude * 2f;
		gameObject.GetComponent<Rigidbody>().mass = currentMass;
		
		currentDrag = magnitude * 1.2f;
		gameObject.GetComponent<Rigidbody>().angularDrag = currentDrag;
	
		if(isZooming)
		{
			if (Input.touchCount == 2)
			{
	        	Touch touchZero = Input.GetTouch(0);
	        	Touch touchOne = Input.GetTouch(1);
			
				Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
	        	Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
	
	        	float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
	        	float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
	
		        float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;
				
				// Each bound is tested before the step, so a single large pinch can push the scale
				// past minScale or maxScale.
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
	/// <summary>
	/// Mirrors the toggle state into isZooming, so turning the toggle off stops pinching while the
	/// mass and drag updates continue.
	/// </summary>
	public void OnSize()
	{
	if(sizeButton.value)
		isZooming = true;
	else
		isZooming = false;
	}
}
