/*
 * While isMoving is set, each physics step tilts this object, the wire and the ball about the X
 * axis to the slider value times curveValue. OnArc sets isMoving only when the toggle is on, and
 * nothing here clears it.
 */
using UnityEngine;

public class ArcPitch : MonoBehaviour {

    public float factor;
    public bool isMoving;
    public UIToggle sizeButton;
    public UISlider arcValue;
    public float curveValue;
    public Vector3 currentPosition;
    public Quaternion currentRotation;
    public GameObject wire;
    public GameObject ball;

    void FixedUpdate()
    {
        if(isMoving)
        {
            // For example, slider 0.5 and curveValue 60 give 30 degrees. Y and Z are forced to
            // zero on every step.
            float curveArc = arcValue.value * curveValue;
            gameObject.transform.eulerAngles = new Vector3(curveArc,0,0);
            wire.transform.eulerAngles = new Vector3(curveArc, 0, 0);
            ball.transform.eulerAngles = new Vector3(curveArc, 0, 0);
            ball.GetComponent<FixedJoint>().autoConfigureConnectedAnchor = false;
        }
    }
    public void OnArc()
    {
        if (sizeButton.value)
            isMoving = true;
    }
}
