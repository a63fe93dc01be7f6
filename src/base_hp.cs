/*
 * Keeps the base's hit points and level in static fields that any script can reach. Start loads
 * the level and saved hit points from PlayerPrefs, sets the maximum for that level and clamps the
 * current value to it. ApplyDamage lowers the hit points, turns on the smoke once they drop below
 * half and, at zero or below, broadcasts deadReceiver. That handler removes the base, spawns the
 * explosion and raises CountDisplay.game_over_notify.
 */
using UnityEngine;


public class base_hp : MonoBehaviour {

  public  static  float  basemaxHP;
  public static float baselive = 10000.0f;
  public static int baselevel=1;
  public static int basemaxlevel=20;
  public Transform explosion;
  public ParticleEmitter smokeParticles;

  public static void preset_live()
  {
    // Levels 1 to 19 give 4000 + 2000 × level (level 1 gives 6000, level 19 gives 42000), and
    // level 20 jumps to 50000; any other level leaves basemaxHP unchanged.
    if(baselevel==1) basemaxHP=6000;
    else if(baselevel==2) basemaxHP=8000;
    else if(baselevel==3) basemaxHP=10000;
    else if(baselevel==4) basemaxHP=12000;
    else if(baselevel==5) basemaxHP=14000;
    else if(baselevel==6) basemaxHP=16000;
    else if(baselevel==7) basemaxHP=18000;
    else if(baselevel==8) basemaxHP=20000;
    else if(baselevel==9) basemaxHP=22000;
    else if(baselevel==10) basemaxHP=24000;
    else if(baselevel==11) basemaxHP=26000;
    else if(baselevel==12) basemaxHP=28000;
    else if(baselevel==13) basemaxHP=30000;
    else if(baselevel==14) basemaxHP=32000;
    else if(baselevel==15) basemaxHP=34000;
    else if(baselevel==16) basemaxHP=36000;
    else if(baselevel==17) basemaxHP=38000;
    else if(baselevel==18) basemaxHP=40000;
    else if(baselevel==19) basemaxHP=42000;
    else if(baselevel==20) basemaxHP=50000;
  }

  // Use this for initialization
  void Start () {
    baselevel = PlayerPrefs.GetInt("baselevel",1);
    baselive = PlayerPrefs.GetInt("baselive",6000);
    // A missing key gives 6000, while a stored zero or negative value is replaced by 5000 before
    // the clamp.
    if(baselive<=0)baselive=5000;
    preset_live();
    // This must follow preset_live so basemaxHP is set; at level 1 a stored 9000 becomes 6000.
    if(baselive>basemaxHP) baselive=basemaxHP;

    smokeParticles.emit = false;
  }

  public void ApplyDamage (float damage) {
    // We already have less than 0 hitpoints, maybe we got killed already?
    if (baselive<=0) return;

    baselive -= damage;
    // At 2999 of 6000 the ratio is about 0.4998, so the smoke starts; nothing here turns it back
    // off.
    if (baselive/basemaxHP<0.5)
      smokeParticles.emit = true;
    if (baselive<=0)
      {
	// BroadcastMessage also reaches this object's own deadReceiver, so death is handled here as
	// well as in any children that define the method.
	BroadcastMessage("deadReceiver");
      }

  }
  void deadReceiver () {
    Destroy(gameObject);
    if(explosion){
      Instantiate(explosion, transform.position, transform.rotation);
    }
    CountDisplay.game_over_notify=true;
  }


  // copy all the childs to the destination
  // (without local variables, if local movements are any to be preserved, do this first)
  public static void CopyTransformsRecurse (Transform src, Transform dst)
  {
    dst.position = src.position;
    dst.rotation = src.rotation;

    // match each child transform by name.
    foreach(Transform child in dst) {

      // Find searches only the direct children of src by name; unmatched dst children keep their
      // current transforms.
      Transform curSrc = src.Find(child.name);
      // if found: recurse
      if (curSrc) {
	CopyTransformsRecurse(curSrc, child);
      }

    }
  }
}
