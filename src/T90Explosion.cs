/*
 * Applies one explosion at start. It adds a level-based bonus to the push, sends distance-scaled
 * damage to every collider in range, pushes their rigidbodies, turns the emitter on for half a
 * second and schedules its own removal.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class T90Explosion : MonoBehaviour {
	
	public float explosionRadius = 5.0f;
	public float explosionPower = 10.0f;
	public float explosionDamage = 100.0f;
	public float explosionTimeout = 2.0f;
	
	public IEnumerator Start () {
		// Levels 7 to 10 add 5, 7, 9 or 11 to the push, so at level 9 the default of 10 becomes
		// 19; any other level adds nothing.
		if(Menustart.game_p_level == 7){explosionPower += 5;}else if(Menustart.game_p_level == 8)
		{explosionPower += 7;}else if(Menustart.game_p_level == 9)
		{explosionPower += 9;}else if(Menustart.game_p_level == 10)
		{explosionPower += 11;}
		Vector3 explosionPosition = transform.position;
		
		Collider[] colliders = Physics.OverlapSphere (explosionPosition, explosionRadius);
		foreach (Collider hit in colliders) 
		{
			Vector3 closestPoint = hit.ClosestPointOnBounds(explosionPosition);
			float distance = Vector3.Distance(closestPoint, explosionPosition);
			
			// Damage scales linearly from full at the centre to zero at the radius. With radius 5,
			// a collider 4 units away gets 0.2 × 100 = 20.
			float playerlive = 1.0f - Mathf.Clamp01(distance / explosionRadius);
			playerlive *= explosionDamage;
			hit.SendMessageUpwards("ApplyDamage", playerlive, SendMessageOptions.DontRequireReceiver);
		}
		
		colliders = Physics.OverlapSphere (explosionPosition, explosionRadius);
		foreach (Collider hit in colliders)
		{
			if (hit.rigidbody)
			{
				// The upward modifier of 3 lifts hit bodies as well as pushing them away.
				hit.rigidbody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius, 3.0f);
			}
		}
		if (particleEmitter) {
			particleEmitter.emit = true;
			yield return new WaitForSeconds(0.5f);
			particleEmitter.emit = false;
		}
		// Removal is scheduled only after the optional half-second emit wait.
		Destroy(gameObject, explosionTimeout);
		
	}
}
