/*
 * Runs one explosion when the object starts. It adds a level-based bonus to the push strength,
 * sends distance-scaled damage to every collider in range, pushes their rigidbodies outward, turns
 * the particle emitter on for half a second, then schedules its own removal.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class RobotExplosion : MonoBehaviour {

	public float explosionRadius = 5.0f;
	public float explosionPower = 10.0f;
	public float explosionDamage = 100.0f;
	public float explosionTimeout = 2.0f;

	public IEnumerator Start () {
		// Levels 6 to 10 add 5, 9, 13, 17 or 20 to the push, so at level 8 the default of 10
		// becomes 23; any other level keeps the Inspector value.
		if(Menustart.game_p_level == 6){explosionPower += 5;}else if(Menustart.game_p_level == 7)
		{explosionPower += 9;}else if(Menustart.game_p_level == 8)
		{explosionPower += 13;}else if(Menustart.game_p_level == 9)
		{explosionPower += 17;}else if(Menustart.game_p_level == 10)
		{explosionPower += 20;}
		Vector3 explosionPosition = transform.position;

		Collider[] colliders = Physics.OverlapSphere (explosionPosition, explosionRadius);
		foreach (Collider hit in colliders) 
		{
			Vector3 closestPoint = hit.ClosestPointOnBounds(explosionPosition);
			float distance = Vector3.Distance(closestPoint, explosionPosition);

			// Damage falls off linearly with distance from the collider's bounds. Being 2.5 units
			// away with a radius of 5 gives 1 - 0.5 = 0.5, which is 50 damage.
			float playerlive = 1.0f - Mathf.Clamp01(distance / explosionRadius);
			playerlive *= explosionDamage;
			hit.SendMessageUpwards("ApplyDamage", playerlive, SendMessageOptions.DontRequireReceiver);
		}

		colliders = Physics.OverlapSphere (explosionPosition, explosionRadius);
		foreach (Collider hit in colliders)
		{
			if (hit.rigidbody)
			{
				// The upward modifier of 3 lifts the force origin, so hit bodies are thrown upward
				// as well as outward.
				hit.rigidbody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius, 3.0f);
			}
		}
		if (particleEmitter) {
			particleEmitter.emit = true;
			yield return new WaitForSeconds(0.5f);
			particleEmitter.emit = false;
		}
		// This runs after the half-second emit wait, so with an emitter the object lasts about 2.5
		// seconds.
		Destroy(gameObject, explosionTimeout);

	}

}
