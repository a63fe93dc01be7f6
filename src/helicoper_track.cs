/*
 * Spins both assigned transforms a little every frame around the local axis selected by xyz.
 */
using UnityEngine;

public class helicoper_track : MonoBehaviour {

  public Transform helicoper1 ;
  public Transform helicoper2 ;
  public float rotateSpeed = 1 ;
  public  int xyz ;

  // Use this for initialization
  void Start () {
	
  }
  
  // Update is called once per frame
  void Update () {
    // Each frame turns by rotateSpeed × 3 degrees with no deltaTime, so spin speed follows frame
    // rate; xyz outside 0 to 2 gives no rotation.
    switch(xyz)
      {
      case 0:
	helicoper1.Rotate(rotateSpeed*3,0,0);
	helicoper2.Rotate(rotateSpeed*3,0,0);
	break;
      case 1:
	helicoper1.Rotate(0,rotateSpeed*3,0);
	helicoper2.Rotate(0,rotateSpeed*3,0);
	break;
      case 2:
	helicoper1.Rotate(0,0,rotateSpeed*3);
	helicoper2.Rotate(0,0,rotateSpeed*3);
	break;
      }
  }
}
