/*
 * Drives a vehicle toward the Base-tagged object and fires when in range. Start stores the base
 * position once; each Update then either broadcasts Fire to this object and its children, or
 * moves, turns and spins the four wheels.
 */
using System;
using UnityEngine;

[Serializable]
public class armycar_move : MonoBehaviour
{
	public Vector3 targetPosition = new Vector3(10, 0, 0);
	public Transform target;
	public float attackRange = 30.0f;
	
	public Transform wheel1;// 用于寻找子物体上的轮子
	public Transform wheel2;
	public Transform wheel3;
	public Transform wheel4; 
	public float rotateSpeed = 1;
	public int xyz;
public virtual void Start ()
{
	if (null == GameObject.FindWithTag("Base")) return;
	if (target == null && GameObject.FindWithTag("Base")) {
		// 运动的目标是基地
		target = GameObject.FindWithTag("Base").transform;
		targetPosition = target.position;
		}
}
public virtual void Update ()
{
	if (null == GameObject.FindWithTag("Base")) return;
	// 无法击中就靠近
	if ( CanSeeTarget() )
		BroadcastMessage("Fire");
	else 
	{
		// Moves at most 6 units per second toward the position stored in Start, for example 0.1
		// units in a 60 fps frame.
		transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * 6);
		// 小车旋转
		Vector3 tar = target.position;
		Quaternion targetRotation = Quaternion.LookRotation(tar - transform.position, Vector3.up);
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 2.0f);
		 
		wheel1.Rotate(rotateSpeed * 3, 0, 0);// 每个轮子绕其x轴旋转
		wheel2.Rotate(rotateSpeed * 3, 0, 0);
		wheel3.Rotate(rotateSpeed * 3, 0, 0);
		wheel4.Rotate(rotateSpeed * 3, 0, 0);
	}
	 
}

public virtual bool CanSeeTarget ()
{
	// True only when the base is within attackRange and the first collider on the line to it is
	// the base itself.
	return Vector3.Distance(transform.position, target.position) <= attackRange && Physics.Linecast(transform.position, target.position, out RaycastHit hit) && hit.transform == target;
}

}
