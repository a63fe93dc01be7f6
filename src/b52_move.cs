using UnityEngine;

/// <summary>
/// Flies straight along its local z axis toward the base, fires whenever the base is in range and
/// unobstructed, and self-destructs after 35 seconds.
/// </summary>
public class b52_move : MonoBehaviour {

  public Vector3 targetPosition = new Vector3(10,0,0);
  public Transform target;
  public float attackRange = 30.0f;
  public float speed = 30.0f;

  // Use this for initialization
  void Start () {
    if (GameObject.FindWithTag("Base") == null)return;
    if(target==null&&GameObject.FindWithTag("Base"))
    {
      target = GameObject.FindWithTag("Base").transform;
      targetPosition = target.position;
      // Keeping the bomber's own height makes the stored target point level with its flight path.
      targetPosition.y = transform.position.y;
    }
    Destroy(gameObject,35);
  }
	
  // Update is called once per frame
  void Update () {
    if (GameObject.FindWithTag("Base") == null)return;
    if(CountDisplay.game_pause)return;
    if(CanSeeTarget())
      BroadcastMessage("Fire");
    // The bomber is removed once z reaches -150 or below.
    if(transform.position.z<=-150.0f)
      Destroy(gameObject);
    transform.Translate(0,0,Time.deltaTime*speed);
  }
	
  /// <summary>
  /// Fire needs both conditions: within attackRange and the first collider hit on the line is the
  /// target itself.
  /// </summary>
  bool CanSeeTarget () {
    RaycastHit _hit;
    return Vector3.Distance(transform.position, target.position) <= attackRange &&
      // and the raycast to the target is not blocked
      Physics.Linecast(transform.position, target.position, out _hit) &&
      _hit.transform == target;
  }
}
