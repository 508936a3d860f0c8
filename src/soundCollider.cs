/*
 * Plays a hit sound at a set volume the first time the object collides with a brick.
 */
using UnityEngine;

public class soundCollider : MonoBehaviour
{
	/*------------------------------
		PUBLIC VARS
	------------------------------*/
	public AudioClip hitSound;
	public float soundVolume;
	
	/*------------------------------
		PRIVATE VARS
	------------------------------*/
	private bool isTouched;
	
	
	/*------------------------------
		MONO METHODS
	------------------------------*/
	
	private void Update()
	{
		
	}
	
	
	private void OnCollisionEnter(Collision collision)
	{
		// && binds tighter than ||, so each tag test carries its own !isTouched; isTouched is
		// never cleared, so the sound plays only once.
		if(collision.collider.gameObject.tag == "bricks" && !isTouched
		   ||
		   collision.collider.gameObject.tag == "softBricks" && !isTouched)
		{
			isTouched = true;
			audio.PlayOneShot(hitSound, soundVolume);
		}
	}
	
	private void soundEffector(float strength)
	{
		soundVolume = strength;
	}
}
