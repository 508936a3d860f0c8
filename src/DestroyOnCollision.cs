/*
 * Destroys every game object that collides with this object.
 */
using UnityEngine;

public class DestroyOnCollision : MonoBehaviour {

	void OnCollisionEnter(Collision collision) {
		Destroy (collision.gameObject); 
	}
	
}
