/*
 * A lock-on unit that tracks the nearest AirPlane-tagged object within attackRange. It turns
 * toward the target and broadcasts Fire to itself and its children when aimed within
 * shootAngleDistance degrees. A target that leaves range is dropped, and the next frame searches
 * again.
 */
using UnityEngine;
using System;

[System.Serializable]
public class aamilse_lock : MonoBehaviour {

	public float attackRange = 150.0f;
	public float shootAngleDistance = 10.0f;
	public Transform target;
	private GameObject[] Tars;


	public void Start () {
	}
	
	public void Update () 
	{
		if(target == null)
		{
			if (GameObject.FindWithTag ("AirPlane") != null) 
			{
				// Picks the closest AirPlane by truncated whole-unit distance; if none is nearer
				// than 99999, Tars[0] is kept.
				Tars = GameObject.FindGameObjectsWithTag("AirPlane");
				int used_distan = 99999;
				int used_j = 0;
				for(int j = 0;j < Tars.Length;j++)
				{
					if(Vector3.Distance(transform.position, Tars[j].transform.position) < used_distan)
					{
						used_distan = (int)Vector3.Distance(transform.position, Tars[j].transform.position);
						used_j = j;
					}
				}
				target = Tars[used_j].transform;
			}
		}
		else
		{
			// Range is the only check here; no line-of-sight test is made, unlike a linecast
			// check.
			if (!CanSeeTarget ())
				target = null;
			else
			{
				Vector3 direction = target.position;
				Quaternion rotation = Quaternion.LookRotation(direction - transform.position, Vector3.up);
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 2f);

				Vector3 forward = transform.TransformDirection(Vector3.forward);
				Vector3 targetDir = target.position - transform.position;
				float angle = Vector3.Angle(forward, targetDir);
				if (angle < shootAngleDistance) 
				{ // if the enemy is in sight and visible, shoot at it.
					// BroadcastMessage reaches components on this object and on all of its
					// children, so any child launcher with a Fire method responds.
					BroadcastMessage("Fire");
				}
			}
		}
	}

	public bool CanSeeTarget () {
		if (Vector3.Distance(transform.position, target.position) > attackRange)
			return false;
		else
			return true;
	}	
}
