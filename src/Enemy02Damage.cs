/*
 * Runs one enemy's health: the starting health and kill score are raised by the current level in
 * Start, incoming damage is subtracted in ApplyDamage, and reaching zero broadcasts deadReceiver.
 * That handler awards the score, removes the enemy and can leave a posed replacement behind. OnGUI
 * draws a health bar over the enemy for about a second after each hit.
 */
using UnityEngine;

[System.Serializable]
public class Enemy02Damage : MonoBehaviour {

	public float playerlive = 300.0f;
	public int playscore = 10;
	private float maxHP;
	public Transform deadReplacement;
	public AudioClip dieSound;
	public Texture2D enemyblood;
	float GUIDisplayTime;
	
	void Start() {
		
		// Only levels 7 to 10 change the inspector values; for example, level 8 turns 300 health
		// and 10 points into 1100 and 35.
		if (Menustart.game_p_level == 7) {
			playerlive += 500;
			playscore += 20;
		} else if (Menustart.game_p_level == 8) {
			playerlive += 800;
			playscore += 25;
		} else if (Menustart.game_p_level == 9) {
			playerlive += 1100;
			playscore += 30;
		} else if (Menustart.game_p_level == 10) {
			playerlive += 1500;
			playscore += 35;
		}
		
		
		// Taken after the level bonus so the health bar starts full.
		maxHP = playerlive;
	}
	void ApplyDamage(float damage) {
		
		// The bar timer is reset before the dead check, so hits on a dying enemy still show the
		// bar.
		GUIDisplayTime = 1;
	
		if (playerlive <= 0)
			return;
			
		if (enabled)
			playerlive -= damage;
		
		// Only the hit that crosses zero gets here, because the check above returns on every later
		// call.
		if (playerlive <= 0)
			BroadcastMessage("deadReceiver");
	}
	
	void deadReceiver() {
		CountDisplay.game_score += playscore;
		
		// Destroy waits until the end of the frame, so the transform can still be read below.
		Destroy(gameObject);
	
		if (dieSound)
			AudioSource.PlayClipAtPoint(dieSound, transform.position);
		
		if (deadReplacement) {
			Transform dead = (Transform)Instantiate(deadReplacement, transform.position, transform.rotation);
			CopyTransformsRecurse(transform, dead);
			Destroy(dead.gameObject, 3);
		}
	}

	void OnGUI () {
	
		// OnGUI runs for several events a frame; the time counts down once, on the repaint.
		if (Event.current.type == EventType.Repaint)
			GUIDisplayTime -= Time.deltaTime;
		
		if (GUIDisplayTime < 0)
			return;
			
		// The ratio is clamped to 0..1, so the bar is 0 to 100 pixels wide; for example, 550 of
		// 1100 health gives 50.
		float scale = Mathf.Clamp01(playerlive / maxHP);
		
		GameObject player = GameObject.Find("Main Camera");
		
		Vector3 boxTop = player.camera.WorldToScreenPoint(gameObject.transform.position); 
		float boxTopY = boxTop.y;
		// Screen points have y going up from the bottom, while GUI rects have y going down from
		// the top.
		boxTopY = Screen.height - boxTopY;
		boxTop.y = boxTopY;
		
		 Rect rect = new Rect (boxTop.x, boxTop.y, 100 * scale, 5);
         GUI.DrawTexture(rect, enemyblood, ScaleMode.ScaleToFit, false, 0);
		 
		
	}
			
	/// <summary>
	/// Matches dst's children to src's children by name; a child with no match keeps its own pose.
	/// </summary>
	static void CopyTransformsRecurse (Transform src, Transform dst) {
		dst.position = src.position;
		dst.rotation = src.rotation;
		foreach (Transform child in dst) {
			Transform curSrc = src.Find(child.name);
			if (curSrc) {
				CopyTransformsRecurse(curSrc, child);
			}
		}	
	}
}
