/*
 * Enemy behaviour for a CharacterController. It walks toward a position taken at Start from the
 * Player-tagged target, and stops to shoot whenever the target is in range with nothing between
 * them. Shoot runs as a coroutine, and its shooting flag keeps Update idle until the shoot
 * animation ends. Moving and turning report the current speed to other components through a
 * SetSpeed message.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ai : MonoBehaviour
{
	public Vector3 targetPosition = new Vector3(10,0,0);
	public Transform target;
	public float attackRange = 30f;
	public float delayShootTime = 0.35f;
	public float shootRange = 15f;
	public float shootAngle = 4f;
	public float speed = 3f;
	public float rotationSpeed = 5f;
	public float dontComeCloserRange = 5f;
	public bool shooting;
	
	
	// Use this for initialization
	public void Start ()
	{
		if (target == null && GameObject.FindWithTag("Player"))
			target = GameObject.FindWithTag("Player").transform;
			
		 
		// This position is taken once, so Update keeps walking to this spot even if the target
		// moves.
		targetPosition = target.position;

		RotateTowards(targetPosition);
		MoveTowards(targetPosition);
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(shooting)
			return;
		
		if( CanSeeTarget() ){
			StartCoroutine( Shoot() );
		}else{
			RotateTowards(targetPosition);
			MoveTowards(targetPosition);
	 	}
		
	}
	
 
	
	public bool CanSeeTarget(){
		RaycastHit hit;
		// True only within attackRange and when the first thing the line hits is the target
		// itself, so anything in between blocks sight.
		return Vector3.Distance(transform.position,target.position) <= attackRange
		 	&& Physics.Linecast(transform.position,target.position,out hit) && hit.transform==target;
	}
	
	/// <summary>
	/// Fire is broadcast delayShootTime into the clip, and shooting clears when the clip ends. With
	/// a 1 s clip, it fires at 0.35 s and frees Update at 1 s.
	/// </summary>
	public IEnumerator Shoot(){
		shooting = true;
		animation.CrossFade("shoot",0.3f);
		yield return new WaitForSeconds(delayShootTime);
	
	    BroadcastMessage( "Fire" );
		 
		yield return new WaitForSeconds(animation["shoot"].length - delayShootTime);
		shooting = false; 
	}
	
	public IEnumerator AttackPlayer(){
		var lastVisiblePlayerPosition = Vector3.zero;
		if (target == null) yield break;
	 		
		var distance = Vector3.Distance(transform.position, target.position);	
		 
		
		
		// Gives up beyond three times shootRange, which is 45 units with the default of 15.
		if (distance > shootRange*3) yield break;
	 
		lastVisiblePlayerPosition = target.position;
		if (distance > dontComeCloserRange)
			MoveTowards(lastVisiblePlayerPosition);
		else
			RotateTowards(lastVisiblePlayerPosition);
		
		Vector3 forward = transform.TransformDirection (Vector3.forward);
		Vector3 targetDirection = lastVisiblePlayerPosition - transform.position;
		// The angle is measured in the horizontal plane only.
		targetDirection.y = 0;
		var angle = Vector3.Angle (targetDirection, forward);
		
		if(distance < shootRange && angle < shootAngle)
				yield return StartCoroutine("Shoot");
	}
	 
	 
	public void RotateTowards(Vector3 position) {
		SendMessage("SetSpeed", 0.0f);
		
		var direction = position - transform.position;
		direction.y = 0;
		
		// Under 0.1 units away, it keeps its current heading.
		if (direction.magnitude < 0.1) {
			return;
		}

		// Rotate towards the target
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);		
		// Keeps only the yaw, so the body never pitches or rolls.
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
	}
	
	public void MoveTowards (Vector3 position) {
		var direction = position - transform.position;
		direction.y = 0;
		
		if (direction.magnitude < 0.5) {
			SendMessage("SetSpeed", 0.0f);
			return;
		}
		
		// Rotate towards the target
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);		
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);		

		
		// Modify speed so we slow down when we are not facing the target
		var forward = transform.TransformDirection(Vector3.forward);
		// Dot product of facing and target direction: facing the target gives 1, 60 degrees off
		// gives 0.5 (half speed), and 90 degrees or more is clamped to 0.
		var speedModifier = Vector3.Dot(forward, direction.normalized);
		speedModifier = Mathf.Clamp01(speedModifier);
		
		// Move the character
		direction = forward * speed * speedModifier;
		
		// SimpleMove takes a velocity in units per second and applies gravity.
		GetComponent<CharacterController>().SimpleMove(direction);
		SendMessage("SetSpeed", speed * speedModifier, SendMessageOptions.DontRequireReceiver);
	}
	 
}
