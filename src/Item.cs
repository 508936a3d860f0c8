using UnityEngine;

/// <summary>
/// An item of the gravity lab. It remembers where it was before it is chosen, and Reset puts it
/// back there, inactive.
/// </summary>
public class Item : MonoBehaviour {

	Transform originalParent;
	Vector3 originalPosition;
	Quaternion originalRotation;

	void Awake(){
		originalParent = transform.parent;
		originalPosition = transform.localPosition;
		originalRotation = transform.localRotation;
	}

	public void Reset(){
		gameObject.SetActive(false);
		transform.parent = originalParent;
		transform.localPosition = originalPosition;
		transform.localRotation = originalRotation;
	}
}
