using UnityEngine;
using System;

[System.Serializable]
public class aamissile_fire : MonoBehaviour {

	public Rigidbody projectile;
	public float initialSpeed = 20.0f;
	/// <summary>
	/// Reload time is a whole number of seconds.
	/// </summary>
	public int reloadTime = 5;
	public int ammoCount = 20;
	/// <summary>
	/// With reloadTime 5, a start value of -10 allows a shot right away, because 0 &gt; -5.
	/// </summary>
	private float lastShot = -10.0f;

	public void Fire() {
		// While the game is paused, no missile is fired and the reload timer does not restart.
		if(CountDisplay.game_pause)
		    return;
		// Did the time exceed the reload time?
		if (Time.time > reloadTime + lastShot && ammoCount > 0) {
			// create a new projectile, use the same position and rotation as the Launcher.
			Rigidbody instantiatedProjectile = (Rigidbody)Instantiate (projectile, transform.position, transform.rotation);
			// Give it an initial forward velocity. The direction is along the z-axis of the missile launcher's transform.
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
