/*
 * Applies one blast at spawn: damage falls off with distance to each collider in the radius, then
 * rigidbodies get an explosion force. The particle emitter runs for half a second, and the object
 * is destroyed after the timeout.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class McarExplosion : MonoBehaviour {

	public float explosionRadius = 5;
	public float explosionPower = 10.0f;
	public float explosionDamage = 100;
	public float explosionTimeout = 2;
	
	IEnumerator Start () {
		
		
		// Levels 7 to 10 raise only the push force, not the damage.
		if (Menustart.game_p_level == 7)
			explosionPower += 5;
		else if (Menustart.game_p_level == 8)
			explosionPower += 7;
		else
		if (Menustart.game_p_level == 9)
			explosionPower += 9;
		else
		if (Menustart.game_p_level == 10)
			explosionPower += 11;
		
		Vector3 explosionPosition = transform.position;
		Collider[] colliders = Physics.OverlapSphere (explosionPosition, explosionRadius);
		foreach (Collider hit in colliders) {
			Vector3 closestPoint = hit.ClosestPointOnBounds(explosionPosition);
			float distance = Vector3.Distance(closestPoint, explosionPosition);
			// For example, a collider 2.5 units away in a 5-unit radius gets 0.5 × 100 = 50
			// damage.
			float playerlive = 1.0f - Mathf.Clamp01(distance / explosionRadius);
			playerlive *= explosionDamage;
			// Sent up the parent chain, so a target with several colliders in range is hit once
			// per collider.
			hit.SendMessageUpwards("ApplyDamage", playerlive, SendMessageOptions.DontRequireReceiver);
		}
		
		colliders = Physics.OverlapSphere (explosionPosition, explosionRadius);
		foreach (Collider hit in colliders){		
			if (hit.rigidbody)
				hit.rigidbody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius, 3.0f);
		}
		if (particleEmitter) {
			particleEmitter.emit = true; 
			yield return new WaitForSeconds(0.5f);
			particleEmitter.emit = false;
		}
		
		// When an emitter exists, this timeout starts only after the half-second wait.
		Destroy( gameObject, explosionTimeout );
		
	}
}
