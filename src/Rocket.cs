/*
 * A projectile that spawns the explosion prefab and destroys itself on its first contact, or when
 * it comes within 3 units of its target. A timer also calls Kill after timeOut seconds. While no
 * target is set, Update picks the nearest Enemy-tagged object.
 */
using UnityEngine;
using System;

[System.Serializable]
[RequireComponent (typeof (Rigidbody))]
public class Rocket : MonoBehaviour {

	public GameObject explosion;
	public float timeOut = 3.0f;
	public Transform target;
	private GameObject[] Tars;
	public void Start () {
		Invoke("Kill", timeOut); 
	}

	public void OnCollisionEnter (Collision collision) 
	{
		// The explosion is turned so that its up axis follows the surface normal at the first
		// contact point.
		ContactPoint contact = collision.contacts[0];
		Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
		Instantiate(explosion, contact.point, rot); 
		Kill();
	}
	public void Update () 
	{
		if (target == null) 
		{
			if (GameObject.FindWithTag("Enemy") != null) 
			{
				Tars = GameObject.FindGameObjectsWithTag("Enemy");
				// The nearest-enemy search starts from 99999 and stores each accepted distance
				// truncated to whole units.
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
		}
	}
	public void Kill () 
	{
		ParticleEmitter emitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
		// Emission stops before destruction. Destroy sits outside the if, so it runs on every
		// call.
		if (emitter) emitter.emit = false; Destroy(gameObject); 
	}
}
