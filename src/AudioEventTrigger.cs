using UnityEngine;
using System.Collections;

/// <summary>
/// This script is an example of using an invisible trigger with sound
/// instead of using GetKeyDown and play a sound with mouse click or etc.
/// </summary>
[AddComponentMenu("AudioLogic/AudioEventTrigger")]
// Attach this to an invisible trigger, optionally all parameters can be null
public class AudioEventTrigger : MonoBehaviour {

	public LayerMask reactionLayer;							// It indicates what layer interacts with the collider
	public string clipName;									// The name of the clip that has to be played once on OnTriggerEnter()
	public AudioEmitterOption emitSoundAt;					// it can be try from a point or from a object. This indicates the source of the "Ear"
	
	// Optional	AudioSet
	public AudioSet audioSetOverride;						// if an AudioSet is passed, the AudioSet of the clip is overriden.
	public bool toggleAudioSetOverride;						// My flag for the inspector to indicate when the AudioSet override is on.

	// place your time before next play
	public float waitBeforePlayAgain;						// In seconds, if you want to skip the result of the clip while is playing (esp useful for FX)
	/// <summary>
	/// Cleared on disable and during a wait; set back to true on enable and when the wait ends.
	/// </summary>
	private bool ableToPlay = true;							// This will be changed using a coroutine based in the time of this var.
	

	// TRIGGERS THAT ACTIVATE THE SOUND
	public bool onStart;									// if "true" it will play the sound at start
	public AudioEvent startEvent;							// the clip and the emitterSound for the AudioEmitterOption.None or AudioEmitterOption.FollowThis
	
	public bool onEnable;									// if "true" it will play the sound at Enable
	public AudioEvent enableEvent;							// the clip and the emitterSound for the AudioEmitterOption.None or AudioEmitterOption.FollowThis
	
	public bool onCollisionEnter;							// It will play the sound at CollisionEnter
	public AudioEvent collisionEnterEvent;					// the clip and the emitterSound for the AudioEmitterOption.None or AudioEmitterOption.FollowThis
	public bool onCollisionExit;							// It will play the sound at CollisionExit
	public AudioEvent collisionExitEvent;					// the clip and the emitterSound for the AudioEmitterOption.None or AudioEmitterOption.FollowThis
	public float hitPowerTriggerLimit = 1f;					// For OnCollisionEnter and Exit events, this is the collision force to play the sound
	
	
	public bool onTriggerEnter;								// It will play the sound at TriggerEnter
	public AudioEvent triggerEnterEvent;					// the clip and the emitterSound for the AudioEmitterOption.None or AudioEmitterOption.FollowThis
	public bool onTriggerExit;								// It will play the sound at TriggerExit
	public AudioEvent triggerExitEvent;						// the clip and the emitterSound for the AudioEmitterOption.None or AudioEmitterOption.FollowThis

	// Playing at start and enable time
	private void Start () {
		// Start and enable pass this transform, so FollowCollider follows this object too.
		if(onStart) PlayOnTrigger( startEvent, this.transform);
	}
	
	/// <summary>
	/// OnEnable runs before Start on first activation, so with both flags set two sounds play.
	/// </summary>
	private void OnEnable () {
		ableToPlay = true;
		// Plays when the script goes to Enable mode
		if(onEnable) PlayOnTrigger(enableEvent, this.transform);
	}

	private void OnDisable(){
		ableToPlay = false;
	}

	// Enumerator for delay between plays
	IEnumerator WaitBeforePlay(float t){
		ableToPlay = false;
		yield return new WaitForSeconds(t);
		ableToPlay = true;
	}
	
	// COLLISION
	private void OnCollisionEnter(Collision collision){
		if(onCollisionEnter && ableToPlay)	{
			// Bit test on the layer: an object on layer 8 passes only if bit 8 (value 256) of
			// reactionLayer is set.
			if((reactionLayer.value & 1 << collision.gameObject.layer)!=0){
				// Impact strength is the contact normal dotted with the relative velocity, times
				// the other body's mass, or this one's when the other has no Rigidbody (a static
				// floor). Normal (0,1,0), velocity (0,-3,0) and mass 2 give -6; the absolute value 6
				// beats the default limit of 1.
				float bounce = Vector3.Dot(collision.contacts[0].normal, collision.relativeVelocity) * (collision.rigidbody != null ? collision.rigidbody.mass : this.rigidbody.mass);
				if(Mathf.Abs(bounce)>hitPowerTriggerLimit) PlayOnCollision(collisionEnterEvent, collision);
			}
		}
	}
	
	private void OnCollisionExit(Collision collision){
		if(onCollisionExit && ableToPlay)	{
			if((reactionLayer.value & 1 << collision.gameObject.layer)!=0){	
				// An exit has no contact points, so the strength is the relative speed times the mass.
				float bounce = collision.relativeVelocity.magnitude * this.rigidbody.mass;
				if(Mathf.Abs(bounce)>hitPowerTriggerLimit) PlayOnCollision( collisionExitEvent, collision);
			}
		}
	}
	
	// TRIGGER with event expected
	private void OnTriggerEnter(Collider other){
		if(onTriggerEnter && ableToPlay)	{
			if((reactionLayer.value & 1 << other.gameObject.layer)!=0){
				PlayOnTrigger( triggerEnterEvent, other.transform);
			}
		}
	}
	private void OnTriggerExit(Collider other){
		if(onTriggerExit && ableToPlay) {
			if((reactionLayer.value & 1 << other.gameObject.layer)!=0){
				PlayOnTrigger( triggerExitEvent, other.transform);
			}                                                    
		}
	}

	// PLAY METHODS  (AudioLogic)
	private void PlayOnCollision(AudioEvent audioEvent, Collision collision){
		// A null or empty clip name logs a warning and starts no cooldown.
		if(string.IsNullOrEmpty(audioEvent.clipName)){ Debug.LogWarning("AudioEventTrigger, clipName cannot be played because is null."); return;}
		
		AudioSet audioSet;
		// The override applies only when the event's toggle is on; otherwise null is passed.
		if(audioEvent.toggleAudioSetOverride) audioSet = audioEvent.audioSetOverride;
		else audioSet = null;

		// Each branch plays and then starts the cooldown; an option not listed plays nothing and
		// starts no cooldown.
		switch(audioEvent.emitSoundAt){
			case AudioEmitterOption.FollowCollider:
				// A maxCapped of 0 plays without a cap; any other value goes through PlayCapped.
				if(audioEvent.maxCapped==0) AudioLogic.Play( audioEvent.clipName, collision.transform, 0f, false, audioSet);
				else AudioLogic.PlayCapped(audioEvent.maxCapped, audioEvent.clipName, collision.transform, 0f, false, audioSet);
				StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
			break;
			case AudioEmitterOption.FollowThis:
				if(audioEvent.maxCapped==0) AudioLogic.Play( audioEvent.clipName, this.transform, 0f, false, audioSet);
				else AudioLogic.PlayCapped(audioEvent.maxCapped, audioEvent.clipName, this.transform, 0f, false, audioSet);
				StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
			break;
			case AudioEmitterOption.HitPosition:
				// Plays at the first contact point's position rather than at a transform; an exit has
				// no contact point, so it plays at this object's position, as triggers do.
				Vector3 hitPoint = collision.contacts.Length > 0 ? collision.contacts[0].point : this.transform.position;
				if(audioEvent.maxCapped==0) AudioLogic.Play( audioEvent.clipName, hitPoint, 0f, false, audioSet);
				else AudioLogic.PlayCapped(audioEvent.maxCapped, audioEvent.clipName, hitPoint, 0f, false, audioSet);
				StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
			break;
			case AudioEmitterOption.None:
				if(audioEvent.maxCapped==0) AudioLogic.Play( audioEvent.clipName, 0f, false, audioSet);
				else AudioLogic.PlayCapped(audioEvent.maxCapped, audioEvent.clipName, 0f, false, audioSet);
				StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
			break;
		}
	}
	
	/// <summary>
	/// Used for start, enable and trigger events; the emitter choice comes from this component's
	/// emitSoundAt, not from the event.
	/// </summary>
	private void PlayOnTrigger(AudioEvent audioEvent, Transform other){
		if(string.IsNullOrEmpty(audioEvent.clipName)) { Debug.LogWarning("AudioEventTrigger, clipName cannot be played because is null."); return;}
		
		AudioSet audioSet;
		if(audioEvent.toggleAudioSetOverride) audioSet = audioEvent.audioSetOverride;
		else audioSet = null;
		
		switch(emitSoundAt){
			case AudioEmitterOption.FollowCollider:
				AudioLogic.Play( audioEvent.clipName, other.transform, 0f, false, audioSet); 
				StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
			break;
			case AudioEmitterOption.FollowThis:
				AudioLogic.Play( audioEvent.clipName, this.transform, 0f, false, audioSet);
				StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
			break;
			case AudioEmitterOption.HitPosition:
				// Triggers give no contact point, so HitPosition here uses this object's current
				// position.
				AudioLogic.Play( audioEvent.clipName, this.transform.position, 0f, false, audioSet);
				StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
			break;
			case AudioEmitterOption.None:
				AudioLogic.Play( audioEvent.clipName, 0f, false, audioSet);
				StartCoroutine(WaitBeforePlay(waitBeforePlayAgain));
			break;
		}
	}
}
