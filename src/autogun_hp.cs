/*
 * Tracks hit points. When they reach zero, it starts child particles, waits detonationDelay
 * seconds, then broadcasts deadReceiver to swap the object for an explosion and a moving wreck.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
public class autogun_hp : MonoBehaviour
{
	public float playerlive = 100.0f;
	public float detonationDelay;
	public Transform explosion;
	public Rigidbody deadReplacement;

    public void  ApplyDamage ( float damage  )  {
	// Returns once dead, so only the hit that crosses zero schedules the detonation.
	if (playerlive <= 0)  return;
	if (enabled)
	{
		playerlive -= damage;
	}
	if (playerlive <= 0)
	{
		ParticleEmitter p = GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter;
		if (p)
			p.emit = true;
		Invoke("DelayedDetonate", detonationDelay);
	}
}

public virtual void DelayedDetonate ()
{
	BroadcastMessage("deadReceiver");
}

public virtual void deadReceiver ()
{
	Destroy(gameObject);
	if (explosion){
		Instantiate(explosion, transform.position, transform.rotation);
	}
	if (deadReplacement){
		Rigidbody dead = Instantiate(deadReplacement, transform.position, transform.rotation) as Rigidbody;
		// The wreck inherits this body's velocities; the earlier Destroy only takes effect at
		// frame end.
		dead.rigidbody.velocity = rigidbody.velocity;
		dead.angularVelocity = rigidbody.angularVelocity;
		Destroy(dead.gameObject, 3);
	}
}

}
