using UnityEngine;

public class helicopter_fire : MonoBehaviour {

  // The projectile
  public Rigidbody projectile;
  // Projectile initial speed
  public float initialSpeed = 20.0f;

  // Number of seconds between shots
  public int reloadTime = 5;

  // Amount of ammo
  public int ammoCount = 20;

  /// <summary>
  /// Starting at -10 lets the first shot go out as soon as the game begins.
  /// </summary>
  float lastShot = -10.0f;
 

  /// <summary>
  /// Called by the bomber's BroadcastMessage every frame the base is visible; the reload check
  /// throttles it.
  /// </summary>
  void Fire () {
    // If we are still reloading, don't fire.
    if (Time.time <= reloadTime+lastShot)
      return;
    // If we have no ammo, don't fire.
    if (ammoCount <= 0)
      return;

    // Create it and lob it forward
    Rigidbody clone ;

    clone = (Rigidbody)Instantiate(projectile, transform.position,transform.rotation);
    // Velocity is along the firing object's local forward axis.
    clone.velocity = transform.TransformDirection(new Vector3(0, 0, initialSpeed));
    // Ignore collisions with the tank that shot it. Note that the tank that shot it
    // has to have its collider enabled, something you should do when using
    // instantiate.
    if(transform.root.collider)
      Physics.IgnoreCollision(clone.collider, transform.root.collider);
    lastShot = Time.time;
    ammoCount--;
  }
}
