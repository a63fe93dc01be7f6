/*
 * Holds the player's health in static fields shared across the program. Awake reads the saved user
 * level, sets health from it and records that value as the maximum. Damage lowers health, plays
 * throttled pain sounds and, once health drops below zero, pauses every object and raises the
 * game-over flag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FPSPlayer : MonoBehaviour {
	
	[System.NonSerialized]
	public static float maximumplayerlive;
	[System.NonSerialized]
	public static float playerlive = 100.0f;
	
	[System.NonSerialized]
	public static int userlevel = 1;
	[System.NonSerialized]
	public static int usermaxlevel = 20;
	
	/// <summary>
	/// Level n gives 2000 + 1000n health, so level 5 gives 7000; any level outside 1 to 20 leaves
	/// playerlive at whatever value it already had.
	/// </summary>
	public static void preset_live ()
	{
		int usl = userlevel;
		if (usl == 1){
			FPSPlayer.playerlive = 3000;
		} else if (usl == 2) {
			FPSPlayer.playerlive = 4000;
		} else if (usl == 3) {
			FPSPlayer.playerlive = 5000;
		} else if (usl == 4) {
			FPSPlayer.playerlive = 6000;
		} else if (usl == 5) {
			FPSPlayer.playerlive = 7000;
		}else if (usl == 6) {
			FPSPlayer.playerlive = 8000;
		} else if (usl == 7) {
			FPSPlayer.playerlive = 9000;
		} else if (usl == 8) {
			FPSPlayer.playerlive = 10000;
		} else if (usl == 9) {
			FPSPlayer.playerlive = 11000;
		} else if (usl == 10) {
			FPSPlayer.playerlive = 12000;
		} else if (usl == 11) {
			FPSPlayer.playerlive = 13000;
		} else if (usl == 12) {
			FPSPlayer.playerlive = 14000;
		} else if (usl == 13) {
			FPSPlayer.playerlive = 15000;
		} else if (usl == 14) {
			FPSPlayer.playerlive = 16000;
		} else if (usl == 15) {
			FPSPlayer.playerlive = 17000;
		} else if (usl == 16) {
			FPSPlayer.playerlive = 18000;
		} else if (usl == 17) {
			FPSPlayer.playerlive = 19000;
		} else if (usl == 18) {
			FPSPlayer.playerlive = 20000;
		} else if (usl == 19) {
			FPSPlayer.playerlive = 21000;
		} else if (usl == 20) {
			FPSPlayer.playerlive = 22000;
		}
	}
	
	public AudioClip[] walkSounds;
	public AudioClip painLittle;
	public AudioClip painBig;
	public AudioClip die;
	public float audioStepLength = 0.3f;
	private MachineGun machineGun;
	private RocketLauncher rocketLauncher;
	private float healthGUIWidth;
	private float gotHitTimer = -1;
	
	void Awake () {
	
		// Defaults to level 1 when nothing has been saved.
		FPSPlayer.userlevel = PlayerPrefs.GetInt("userlevel",1);
		FPSPlayer.preset_live();
		
		// Recorded after preset_live, so the 20% pain threshold in ApplyDamage is relative to the
		// starting health.
		FPSPlayer.maximumplayerlive = FPSPlayer.playerlive;
		machineGun = GetComponentInChildren<MachineGun>();
		
		rocketLauncher = GetComponentInChildren<RocketLauncher>();
		
		
		StartCoroutine(PlayStepSounds());
	}
	
	void ApplyDamage(float damage) {
	
		// The check is strictly below zero, so health of exactly 0 still takes damage; once below,
		// Die cannot run again.
		if (FPSPlayer.playerlive < 0)
			return;
			
		FPSPlayer.playerlive -= damage;
	
		// gotHitTimer starts at -1, so the first hit is heard; after that, sounds wait 2 to 3 clip
		// lengths.
		if (Time.time > gotHitTimer && painBig && painLittle) {
			if (FPSPlayer.playerlive < FPSPlayer.maximumplayerlive * 0.2f || damage >20) {
				// Scaling by 1 / volume offsets the source volume; at 0.5 the scale becomes 2.
				audio.PlayOneShot(painBig, 1 / audio.volume);
				gotHitTimer = Time.time + Random.Range(painBig.length * 2, painBig.length * 3);
			} else {
				audio.PlayOneShot(painLittle, 1 / audio.volume);
				gotHitTimer = Time.time + Random.Range(painLittle.length * 2, painLittle.length * 3);
			}
		}
			
		if (FPSPlayer.playerlive < 0)
			Die();
	}
	
	void Die() {
	
		if (die)
			AudioSource.PlayClipAtPoint(die, transform.position);
		
		// Each object gets DidPause(true), and DontRequireReceiver lets objects without that
		// method ignore it.
		GameObject[] objects = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));
		
		foreach (GameObject go in objects) {
			go.SendMessage("DidPause", true, SendMessageOptions.DontRequireReceiver);
		}
		
		CountDisplay.game_over_notify = true;
	}
	
	void LateUpdate () {
	}
	
	/// <summary>
	/// Both branches just yield one frame, so this loop runs for the object's lifetime without
	/// playing anything.
	/// </summary>
	IEnumerator PlayStepSounds() {
		CharacterController controller = GetComponent<CharacterController>();
		
		while (true) {
			if (controller.isGrounded && controller.velocity.magnitude > 0.3f) {
				yield return null;
			} else {
				yield return null;
			}	
		}
	}
}
