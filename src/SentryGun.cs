/*
 * A turret that turns toward a target and sends Fire to its own components once roughly lined up.
 * Start takes the Player-tagged object if no target is assigned. While the target is missing,
 * Update takes the first Enemy-tagged object found.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SentryGun : MonoBehaviour {

	public float attackRange = 30f;
	public float shootAngleDistance = 10.0f;
	public Transform target;
	
	public void Start () {
		if (target == null && GameObject.FindWithTag ("Player"))
			target = GameObject.FindWithTag ("Player").transform;
	}
	
	public void Update () 
	{
		if(target == null)
		{
			if (GameObject.FindWithTag ("Enemy") != null)
			target = GameObject.FindWithTag ("Enemy").transform;
		}
		else
		{
			// Tracking pauses unless the target is within attackRange and visible.
			if (!CanSeeTarget ())
				return;
			Vector3 direction = target.position;
			Quaternion rotation = Quaternion.LookRotation(direction - transform.position, Vector3.up);
			// The Slerp factor of deltaTime * 2 makes the turret close part of the gap each frame
			// rather than snapping.
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 2f);
			
			Vector3 forward = transform.TransformDirection(Vector3.forward);
			Vector3 targetDir = target.position - transform.position;
			float angle = Vector3.Angle(forward, targetDir);
			// Fires only when the forward axis is within shootAngleDistance degrees, 10 by
			// default, of the target.
			if (angle < shootAngleDistance) 
			{ // if the enemy is in sight and visible, shoot at it.
				SendMessage("Fire");
			}
		}
	}

	public bool CanSeeTarget () {
		if (Vector3.Distance(transform.position, target.position) > attackRange)
			return false;
		RaycastHit hit;
		// The linecast must hit the target's own transform first. Anything in between, or a
		// collider on another object, fails the check.
		return (Physics.Linecast (transform.position, target.position, out hit) && hit.transform == target);
	}	
}
