using UnityEngine;

public class rotateCenter : MonoBehaviour {
	public float speed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins about local z at speed degrees per second, only while AR02MainController has put
		// this object on layer 9.
		if(gameObject.layer == 9){
			transform.Rotate(Vector3.forward * speed*Time.deltaTime );
		}
	}
}
