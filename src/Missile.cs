/*
 * A homing projectile that flies toward the object tagged Base and explodes near it or on any
 * collision. Start schedules Kill after timeOut seconds and turns the missile to face the Base.
 * Update then moves it straight toward the Base each frame. Both ways of hitting spawn the
 * explosion prefab and call Kill.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof (Rigidbody))]
public class Missile : MonoBehaviour
{
	public float initialSpeed = 20;
	public GameObject explosion;
	public float timeOut = 8.0f;
	private int cnt;
	private bool goahead;
	
	// Use this for initialization
	public void Start ()
	{
		Invoke("Kill", timeOut);
		if(GameObject.FindWithTag("Base")==null ) return;
		var t = GameObject.FindWithTag("Base").transform;
		
		var targetPosition = t.position;        
	 
		var rotation = Quaternion.LookRotation(targetPosition - transform.position, Vector3.up);
		// Slerp clamps its fraction to 1, so a value of 180 snaps straight to the look rotation.
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 180.0f);
		
		cnt=0;
		goahead=false;
		
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(GameObject.FindWithTag("Base")==null ) return;
		var t = GameObject.FindWithTag("Base").transform;
		

		// Within 3 units the missile explodes here, without waiting for a physics contact.
		if(Vector3.Distance(transform.position, t.position) < 3.0f ){ 
				Instantiate(explosion,transform.position,transform.rotation);
				Kill ();
		}
		else
			transform.position = Vector3.MoveTowards(transform.position, t.position, Time.deltaTime * initialSpeed);
	}
	
	public void OnCollisionEnter( Collision collision ) {
	var contact = collision.contacts[0];
	// Aligns the explosion's up axis with the surface normal at the first contact point.
	var rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
	Instantiate(explosion, contact.point, rotation);
	Kill ();
	}
	
	public void Kill() {
	// Stops any child particle emitter from emitting before the missile object is destroyed.
	var emitter = GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter;
	if(emitter)
		emitter.emit = false;
	Destroy(gameObject);
	}
	
}
