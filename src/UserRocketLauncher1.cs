/*
 * Fires a projectile forward at initialSpeed once reloadTime has passed since the last shot. Each
 * shot charges one round from the shared PlayerWeapons counter that matches the selected weapon.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UserRocketLauncher1 : MonoBehaviour {

	public Rigidbody projectile;
	public float initialSpeed = 20.0f;
	public float reloadTime = 0.5f;
	public int ammoCount = 20;
	private float lastShot = -10.0f;

	
	public void Fire() {

		// ammoCount gates firing but is not changed here; the per-weapon counters in PlayerWeapons
		// are what run down.
		if (Time.time > reloadTime + lastShot && ammoCount > 0)
				{
						// Selections 1 to 4 use the gun2 to gun5 counters. An empty counter
						// returns before lastShot is set, so the next call tries again. Any other
						// selection fires without charging a round.
						if(PlayerWeapons.weapon_sel == 1){if(PlayerWeapons.gun2_bullet <= 0){return;}else{PlayerWeapons.gun2_bullet -= 1;}}
				else if(PlayerWeapons.weapon_sel == 2){if(PlayerWeapons.gun3_bullet <= 0){return;}else{PlayerWeapons.gun3_bullet -= 1;}}
						else if(PlayerWeapons.weapon_sel == 3)
						{if(PlayerWeapons.gun4_bullet <= 0){return;}else{PlayerWeapons.gun4_bullet -= 1;}}
				else if(PlayerWeapons.weapon_sel == 4){
								   if(PlayerWeapons.gun5_bullet <= 0){return;}else{PlayerWeapons.gun5_bullet -= 1;}}
			
				Rigidbody instantiatedProjectile = (Rigidbody)Instantiate (projectile, transform.position, transform.rotation);
						// Velocity is set along the launcher's local z axis.
						instantiatedProjectile.velocity = transform.TransformDirection (new Vector3 (0, 0, initialSpeed));
						
						// Make sure the collider does not collide with the object firing
						if (transform.root.collider)
								Physics.IgnoreCollision (instantiatedProjectile.collider, transform.root.collider);
			
			
						// Update the lastShot variable
						lastShot = Time.time;
				}
	}
}
