/*
 * A homing missile aimed at AirPlane-tagged objects. Start schedules Kill after timeOut and faces
 * the first AirPlane found. Update finds the nearest AirPlane when the target is gone; otherwise
 * it moves toward the target and explodes within 3 units. Contact with anything also explodes it.
 */
using UnityEngine;
using System;

[System.Serializable]
[RequireComponent (typeof (Rigidbody))]
public class aamilse : MonoBehaviour {

	public float initialSpeed = 20.0f;
	public GameObject explosion;
	public float timeOut = 5.0f;
	public Transform target;
	private GameObject[] Tars;
	public void Start () {
		Invoke("Kill", timeOut); 
		if(GameObject.FindWithTag ("AirPlane") == null)
			return;
		target = GameObject.FindWithTag ("AirPlane").transform;
		Vector3 direction = target.position;
		Quaternion rotation = Quaternion.LookRotation(direction - transform.position, Vector3.up);
		// A Slerp factor of 1 snaps straight to the look rotation.
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 1);
	}
	public void Update () 
	{
		if (target == null) 
		{
			if (GameObject.FindWithTag("AirPlane") != null) 
			{
				Tars = GameObject.FindGameObjectsWithTag("AirPlane");
				// In the nearest-target search, distances are truncated to whole units, and index
				// 0 is kept if nothing is closer than 99999.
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
			if(target == null)
			{
				return;
			}
			if (Vector3.Distance(transform.position, target.position) < 3) 
			{
				Instantiate(explosion, transform.position, transform.rotation);
				Kill();
			}
			else
			{
				// MoveTowards sets the position directly, by at most initialSpeed * deltaTime per
				// frame, so at 20 and 0.02 seconds it moves 0.4 units and never overshoots.
				transform.position = Vector3.MoveTowards(transform.position, target.position, Time.deltaTime * initialSpeed);
			}
		}
	}
	
	public void OnCollisionEnter (Collision collision) 
	{
		ContactPoint contact = collision.contacts[0];
		Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
		Instantiate(explosion, contact.point, rot); 
		Kill();
	}

	public void Kill () 
	{
		ParticleEmitter emitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
		// Emission stops first. Destroy is outside the if and runs on every call.
		if (emitter) emitter.emit = false; Destroy(gameObject); 
	}
}
