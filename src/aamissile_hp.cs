using UnityEngine;
using System;

[System.Serializable]
[RequireComponent (typeof (Rigidbody))]
public class aamissile_hp : MonoBehaviour {
	
	public float playerlive = 100.0f;
	public float detonationDelay;
	public Transform explosion;
	public Rigidbody deadReplacement;
	
	public void ApplyDamage(float damage)
	{
		// Hits after death are ignored, so DelayedDetonate is scheduled only once.
		if (playerlive <= 0)
			return;
		// We already have less than 0 playerlive, so let's ignore this
		
		if (enabled)
			playerlive -= damage;
		// Reduce playerlive by the damage done
		
		// if We have 0 playerlive or below, kill the target
		if (playerlive <= 0) 
		{
			ParticleEmitter emitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
			if (emitter) emitter.emit = true; // Start the fire
			// The emitter burns for detonationDelay seconds before the object is removed.
			Invoke("DelayedDetonate", detonationDelay);
		}
	}
	public void DelayedDetonate () 
	{
		// deadReceiver is called on every component on this object and its children.
		BroadcastMessage("deadReceiver");
	}
	
	public void deadReceiver () {
		// Destroy takes effect at the end of the frame, so the transform and rigidbody can still
		// be read below.
		Destroy(gameObject);
		if (explosion)
			Instantiate(explosion, transform.position, transform.rotation);
		if (deadReplacement) {
			var dead = (Rigidbody)Instantiate(deadReplacement, transform.position, transform.rotation);
			// The wreck keeps the missile's motion and is removed after 3 seconds.
			dead.rigidbody.velocity = rigidbody.velocity;
			dead.angularVelocity = rigidbody.angularVelocity;
			Destroy (dead.gameObject, 3);
		}
	}
}
