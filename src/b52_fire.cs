/*
 * Launches a projectile on each Fire message when reloaded and ammo remains.
 */
using System;
using UnityEngine;

[Serializable]
public class b52_fire : MonoBehaviour
{
	public Rigidbody projectile;
	public float initialSpeed = 20.0f;
	public int reloadTime = 1;
	public int ammoCount = 20;
	private float lastShot = -10.0f;

public virtual void Fire ()
{
	 
		// lastShot starts at -10, so the first call fires at once; after a shot at 5.0 s, the next
		// one is allowed after 6.0 s.
		if (Time.time > reloadTime + lastShot &&  ammoCount > 0)
		{
			Rigidbody instantiatedProjectile = Instantiate(projectile, transform.position, transform.rotation) as Rigidbody;
			// The shell leaves along the launcher's z axis at initialSpeed.
			instantiatedProjectile.velocity = transform.TransformDirection(new Vector3(0, 0, initialSpeed));
			if (transform.root.collider)
				Physics.IgnoreCollision(instantiatedProjectile.collider, transform.root.collider);
			lastShot = Time.time;
			ammoCount--;
		}
	
}

}
