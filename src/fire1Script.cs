/*
 * Fires a copy of the projectile every few seconds from this object, along the local axis picked
 * by xyz. The shot ignores collisions with the root object's collider.
 */
using UnityEngine;

public class fire1Script : MonoBehaviour {

  public Rigidbody projectile;

  public float speed = 80 ;
  public int xyz = 1 ;
  private int nextfiretime ;
  
  // Use this for initialization
  void Start () {
    nextfiretime=(int)Time.time ;
  }
	
  // Update is called once per frame
  void Update () {
    // nextfiretime keeps only whole seconds, so gaps vary: a shot at 4.7 stores 4, and the next
    // shot comes just after 7.0, about 2.3 s later.
    if(nextfiretime+3<Time.time )
    {
      Rigidbody clone ;
      clone  = (Rigidbody)Instantiate(projectile, transform.position,transform.rotation);
      // An xyz of 1 fires along local x, 2 along y, and any other value along z.
      if ( xyz==1)
	clone.velocity = transform.TransformDirection(new Vector3(speed, 0, 0));
      else if ( xyz==2)
	clone.velocity = transform.TransformDirection(new Vector3(0, speed, 0));
      else
	clone.velocity = transform.TransformDirection(new Vector3(0, 0, speed));
      Physics.IgnoreCollision(transform.root.collider, clone.collider);
      nextfiretime =(int)Time.time ;
    }
  }
}
