using UnityEngine;
using System;

[System.Serializable]
public class RocketLauncher : MonoBehaviour {

	public Rigidbody projectile;
	public float initialSpeed = 20.0f;
	public float reloadTime = 0.5f;
	public int ammoCount = 20;
	/// <summary>
	/// Starting at -10 lets the first shot go through at game start, because 0 &gt; 0.5 - 10.
	/// </summary>
	private float lastShot = -10.0f;

	public void Fire() {
		// Did the time exceed the reload time?
		if (Time.time > reloadTime + lastShot && ammoCount > 0)
		{
			Rigidbody instantiatedProjectile = (Rigidbody)Instantiate (projectile, transform.position, transform.rotation); 
			// Give it an initial forward velocity along the launcher's z axis.
			instantiatedProjectile.velocity = transform.TransformDirection (new Vector3 (0, 0, initialSpeed));
			// Make sure the collider does not collide with the object firing
			if (transform.root.collider)
				Physics.IgnoreCollision (instantiatedProjectile.collider, transform.root.collider);
			// Update the lastShot variable
			lastShot = Time.time;
			ammoCount--;
		}
	}
}
