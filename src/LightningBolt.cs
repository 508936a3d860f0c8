using UnityEngine;

/// <summary>
/// One bolt of the plasma sphere, one per finger: ElectroSphereTouch moves it, swaps its texture
/// and sets its speed and scale.
/// </summary>
public class LightningBolt : MonoBehaviour {

	public bool isTouchMoving;
	public Transform touchSprite;
	public float speed = 1f;
	public float scale = 1f;
}
