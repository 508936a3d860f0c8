using UnityEngine;

/// <summary>
/// An item of the gravity lab. It remembers where it was before it is chosen, and Reset puts it
/// back there, inactive. An item never chosen was never awake and stays where it is.
/// </summary>
public class Item : MonoBehaviour {

	Transform originalParent;
	Vector3 originalPosition;
	Quaternion originalRotation;
	bool remembered;

	void Awake(){
		remembered = true;
		originalParent = transform.parent;
		originalPosition = transform.localPosition;
		originalRotation = transform.localRotation;
	}

	public void Reset(){
		gameObject.SetActive(false);
		if(!remembered){
			return;
		}
		transform.parent = originalParent;
		transform.localPosition = originalPosition;
		transform.localRotation = originalRotation;
	}
}
