/*
 * Moves this object forward along its own z axis and, once it passes world z = 120, removes it and
 * spawns a wave of unit prefabs whose mix depends on the current level. Start fills twelve fixed
 * spawn points split into a left and a right 3x2 grid, and looks up the object tagged Base. Update
 * handles the movement, honours the pause flag and hands off to one of the GateN_Enemy methods.
 * Each gate method picks the grid from this object's x position and the wave size from the static
 * script.lastwave flag. Separately, the object is destroyed 35 seconds after Start whether or not
 * it reaches the end.
 */
using UnityEngine;

[System.Serializable]

public class ship_move : MonoBehaviour {
	/// <summary>
	/// Left spawn grid, filled in Start: three columns at x = 2, 12 and 22 in two rows at z = 77
	/// and z = 88. Indices 1–3 are the z = 77 row and 4–6 the z = 88 row, which is the order the
	/// smaller waves fill them in.
	/// </summary>
	private Vector3 clonePostion1; // Unit Location
	private Vector3 clonePostion2;
	private Vector3 clonePostion3;
	private Vector3 clonePostion4;
	private Vector3 clonePostion5;
	private Vector3 clonePostion6;

	/// <summary>
	/// Right spawn grid with the same layout shifted to x = 38, 48 and 58. It is used when this
	/// object's x is above 10 at spawn time.
	/// </summary>
	private Vector3 clonePostion11; // Unit Location
	private Vector3 clonePostion12;
	private Vector3 clonePostion13;
	private Vector3 clonePostion14;
	private Vector3 clonePostion15;
	private Vector3 clonePostion16;

	/// <summary>
	/// Start overwrites this with the Base position at this object's own height. The movement in
	/// Update does not read it.
	/// </summary>
	public Vector3 targetPosition = new Vector3 (10, 0, 0);	//target position
	/// <summary>
	/// Filled in Start from the object tagged Base only when nothing was assigned in the Inspector.
	/// </summary>
	public Transform target;    //our base
	/// <summary>
	/// Units per second along local z. At 30, an object starting at z = 0 passes the z = 120 line
	/// after about 4 seconds of unpaused play.
	/// </summary>
	public float speed = 30f;     //speed of the enemy

	/// <summary>
	/// Prefabs cloned by the gate methods. Instantiate throws if a prefab used by the chosen layout
	/// is not assigned.
	/// </summary>
	public Transform robots;
	public Transform t90s;
	public Transform mcars;
	public Transform apcs;

	public virtual void Start () {
			// Without a Base the method stops here. The spawn fields then keep their default of
			// Vector3.zero, and the 35-second self-destruct below is never scheduled.
			if (GameObject.FindWithTag ("Base") == null) // If Base Event is null
					return;

			/// Unit Left Postition
			clonePostion1 = new Vector3 (2, 0, 77);
			clonePostion2 = new Vector3 (12, 0, 77);
			clonePostion3 = new Vector3 (22, 0, 77);
			clonePostion4 = new Vector3 (2, 0, 88);
			clonePostion5 = new Vector3 (12, 0, 88);
			clonePostion6 = new Vector3 (22, 0, 88);

			/// Unit Right Postition
			clonePostion11 = new Vector3 (38, 0, 77);
			clonePostion12 = new Vector3 (48, 0, 77);
			clonePostion13 = new Vector3 (58, 0, 77);
			clonePostion14 = new Vector3 (38, 0, 88);
			clonePostion15 = new Vector3 (48, 0, 88);
			clonePostion16 = new Vector3 (58, 0, 88);

			// FindWithTag returns null when no object carries the tag. The implicit bool of a
			// Unity object then makes this test false, although the early return above already
			// covers that case.
			if (target == null && GameObject.FindWithTag ("Base")) {
					target = GameObject.FindWithTag ("Base").transform; //set our base as the target
					targetPosition = target.position; //stored info on our base´s position
					// Keeps this object's own y, so targetPosition lies on the same horizontal
					// plane as the object.
					targetPosition.y = transform.position.y; //keep our own height
			}
			// Caps the lifetime: the object is removed 35 seconds after Start even if it never
			// passes z > 120, and in that case no wave is spawned.
			Destroy (gameObject, 35);		

	}

	public virtual void Update () {
			// Update does nothing while no Base exists: no movement and no spawning.
			if (GameObject.FindWithTag ("Base") == null) // If Base Event is null
					return;
			// While paused the object neither moves nor spawns, so it waits in place until the
			// flag clears.
			if (CountDisplay.game_pause)
					return;
			// The test reads world z, while Translate below moves along local z. The object's
			// forward axis must therefore increase world z for this line to be reached.
			if (transform.position.z > 120) { //reached the end

				// Destroy is deferred to the end of the frame, so the spawn calls below can still
				// read this transform, and the Translate at the end still runs once. The object
				// gets no further Update, so each wave is spawned only once.
				Destroy (gameObject);

				var game_p_level = Menustart.game_p_level;	/// Enemy Waves of Each Level

				// Levels 1 to 9 each have their own layout. Any other value, such as 0, a negative
				// number or 12, falls through to GateN_Enemy.
				if (game_p_level == 1)
					Gate1_Enemy ();
				else if (game_p_level == 2)
					Gate2_Enemy ();
				else if (game_p_level == 3)
					Gate3_Enemy ();
				else if (game_p_level == 4)
					Gate4_Enemy ();
				else if (game_p_level == 5)
					Gate5_Enemy ();
				else if (game_p_level == 6)
					Gate6_Enemy ();
				else if (game_p_level == 7)
					Gate7_Enemy ();
				else if (game_p_level == 8)
					Gate8_Enemy ();
				else if (game_p_level == 9)
					Gate9_Enemy ();
				else
					GateN_Enemy ();

			}
			
			// Multiplying by deltaTime makes speed a per-second rate that does not depend on frame
			// rate.
			transform.Translate (0, 0, Time.deltaTime * speed); //move the enemy towards our base
	}
	
	
	/// <summary>
	/// Spawns at the right grid when this object's x is above 10, and at the left grid otherwise; x
	/// = 10 exactly goes left. On the last wave all six slots are filled; otherwise only the z = 77
	/// row is. Example: x = 15 with lastwave false gives three robots clones at (38,0,77),
	/// (48,0,77) and (58,0,77). Every clone takes this object's current rotation.
	/// </summary>
	public virtual void Gate1_Enemy () {
			if (transform.position.x > 10) { // One Units
					if (script.lastwave) {
							Instantiate (robots, clonePostion11, transform.rotation);
							Instantiate (robots, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (robots, clonePostion14, transform.rotation);
							Instantiate (robots, clonePostion15, transform.rotation);
							Instantiate (robots, clonePostion16, transform.rotation);
					} else {
							Instantiate (robots, clonePostion11, transform.rotation);
							Instantiate (robots, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
					}
			} else {		// One Units
					// The left last-wave layout puts a t90s clone in slot 2; the other five slots
					// are robots.
					if (script.lastwave) {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (t90s, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
							Instantiate (robots, clonePostion5, transform.rotation);
							Instantiate (robots, clonePostion6, transform.rotation);
					} else {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (robots, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
					}
			}
		}

		/// <summary>
		/// Uses the same grid choice and wave sizes as Gate1_Enemy. Only the last waves differ: an
		/// apcs clone goes in right slot 15, and left slot 2 gets an mcars clone instead of a t90s
		/// clone.
		/// </summary>
		public virtual void Gate2_Enemy () {
			if (transform.position.x > 10) { // One Units
					if (script.lastwave) {
							Instantiate (robots, clonePostion11, transform.rotation);
							Instantiate (robots, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (robots, clonePostion14, transform.rotation);
							Instantiate (apcs, clonePostion15, transform.rotation);
							Instantiate (robots, clonePostion16, transform.rotation);
					} else {
							Instantiate (robots, clonePostion11, transform.rotation);
							Instantiate (robots, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
					}
			} else {		// One Units
					if (script.lastwave) {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (mcars, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
							Instantiate (robots, clonePostion5, transform.rotation);
							Instantiate (robots, clonePostion6, transform.rotation);
					} else {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (robots, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
					}
			}
		}


		/// <summary>
		/// Same as Gate2_Enemy, except that the right last wave also puts a t90s clone in slot 12.
		/// </summary>
		public virtual void Gate3_Enemy () {
			if (transform.position.x > 10) { // One Units
					if (script.lastwave) {
							Instantiate (robots, clonePostion11, transform.rotation);
							Instantiate (t90s, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (robots, clonePostion14, transform.rotation);
							Instantiate (apcs, clonePostion15, transform.rotation);
							Instantiate (robots, clonePostion16, transform.rotation);
					} else {
							Instantiate (robots, clonePostion11, transform.rotation);
							Instantiate (robots, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
					}
			} else {		// One Units
					if (script.lastwave) {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (mcars, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
							Instantiate (robots, clonePostion5, transform.rotation);
							Instantiate (robots, clonePostion6, transform.rotation);
					} else {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (robots, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
					}
			}
		}

		/// <summary>
		/// Non-last waves grow to four clones, filling the z = 77 row plus the first slot of the z
		/// = 88 row. The left last wave adds a t90s clone at slot 5; the right side keeps
		/// Gate3_Enemy's last-wave mix.
		/// </summary>
		public virtual void Gate4_Enemy () {
			if (transform.position.x > 10) { // One Units
					if (script.lastwave) {
							Instantiate (robots, clonePostion11, transform.rotation);
							Instantiate (t90s, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (robots, clonePostion14, transform.rotation);
							Instantiate (apcs, clonePostion15, transform.rotation);
							Instantiate (robots, clonePostion16, transform.rotation);
					} else {
							Instantiate (robots, clonePostion11, transform.rotation);
							Instantiate (robots, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (robots, clonePostion14, transform.rotation);
					}
			} else {		// One Units
					if (script.lastwave) {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (mcars, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
							Instantiate (t90s, clonePostion5, transform.rotation);
							Instantiate (robots, clonePostion6, transform.rotation);
					} else {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (robots, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
					}
			}
		}

		/// <summary>
		/// The right last wave now opens with two t90s clones. The right non-last wave ends with an
		/// mcars clone at slot 14 instead of a robots clone. The left side is unchanged from
		/// Gate4_Enemy.
		/// </summary>
		public virtual void Gate5_Enemy () {
			if (transform.position.x > 10) { // One Units
					if (script.lastwave) {
							Instantiate (t90s, clonePostion11, transform.rotation);
							Instantiate (t90s, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (robots, clonePostion14, transform.rotation);
							Instantiate (apcs, clonePostion15, transform.rotation);
							Instantiate (robots, clonePostion16, transform.rotation);
					} else {
							Instantiate (robots, clonePostion11, transform.rotation);
							Instantiate (robots, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (mcars, clonePostion14, transform.rotation);
					}
			} else {		// One Units
					if (script.lastwave) {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (mcars, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
							Instantiate (t90s, clonePostion5, transform.rotation);
							Instantiate (robots, clonePostion6, transform.rotation);
					} else {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (robots, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
					}
			}
		}

		/// <summary>
		/// Non-last waves reach five clones, leaving only slot 6 or slot 16 empty, and both sides
		/// put an apcs clone in the second slot. The last waves match Gate5_Enemy.
		/// </summary>
		public virtual void Gate6_Enemy () {
			if (transform.position.x > 10) { // One Units
					if (script.lastwave) {
							Instantiate (t90s, clonePostion11, transform.rotation);
							Instantiate (t90s, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (robots, clonePostion14, transform.rotation);
							Instantiate (apcs, clonePostion15, transform.rotation);
							Instantiate (robots, clonePostion16, transform.rotation);
					} else {
							Instantiate (robots, clonePostion11, transform.rotation);
							Instantiate (apcs, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (mcars, clonePostion14, transform.rotation);
							Instantiate (robots, clonePostion15, transform.rotation);
					}
			} else {		// One Units
					if (script.lastwave) {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (mcars, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
							Instantiate (t90s, clonePostion5, transform.rotation);
							Instantiate (robots, clonePostion6, transform.rotation);
					} else {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (apcs, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
							Instantiate (robots, clonePostion5, transform.rotation);
					}
			}
		}

		/// <summary>
		/// Non-last waves fill all six slots here. From this level on, both branches of the
		/// lastwave test spawn six clones and differ only in the mix of prefabs.
		/// </summary>
		public virtual void Gate7_Enemy () {
			if (transform.position.x > 10) { // One Units
					if (script.lastwave) {
							Instantiate (t90s, clonePostion11, transform.rotation);
							Instantiate (t90s, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (robots, clonePostion14, transform.rotation);
							Instantiate (apcs, clonePostion15, transform.rotation);
							Instantiate (robots, clonePostion16, transform.rotation);
					} else {
							Instantiate (robots, clonePostion11, transform.rotation);
							Instantiate (apcs, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (mcars, clonePostion14, transform.rotation);
							Instantiate (robots, clonePostion15, transform.rotation);
							Instantiate (robots, clonePostion16, transform.rotation);
					}
			} else {		// One Units
					if (script.lastwave) {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (mcars, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
							Instantiate (t90s, clonePostion5, transform.rotation);
							Instantiate (robots, clonePostion6, transform.rotation);
					} else {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (apcs, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
							Instantiate (robots, clonePostion5, transform.rotation);
							Instantiate (robots, clonePostion6, transform.rotation);
					}
			}
		}

		/// <summary>
		/// Non-last waves add a second heavy unit: a t90s clone at slot 16 on the right and an apcs
		/// clone at slot 5 on the left. The last waves match Gate7_Enemy.
		/// </summary>
		public virtual void Gate8_Enemy () {
			if (transform.position.x > 10) { // One Units
					if (script.lastwave) {
							Instantiate (t90s, clonePostion11, transform.rotation);
							Instantiate (t90s, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (robots, clonePostion14, transform.rotation);
							Instantiate (apcs, clonePostion15, transform.rotation);
							Instantiate (robots, clonePostion16, transform.rotation);
					} else {
							Instantiate (robots, clonePostion11, transform.rotation);
							Instantiate (apcs, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (mcars, clonePostion14, transform.rotation);
							Instantiate (robots, clonePostion15, transform.rotation);
							Instantiate (t90s, clonePostion16, transform.rotation);
					}
			} else {		// One Units
					if (script.lastwave) {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (mcars, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
							Instantiate (t90s, clonePostion5, transform.rotation);
							Instantiate (robots, clonePostion6, transform.rotation);
					} else {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (apcs, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
							Instantiate (apcs, clonePostion5, transform.rotation);
							Instantiate (robots, clonePostion6, transform.rotation);
					}
			}
		}

		/// <summary>
		/// Identical to Gate8_Enemy, except that the left non-last wave uses a t90s clone at slot
		/// 5.
		/// </summary>
		public virtual void Gate9_Enemy () {
			if (transform.position.x > 10) { // One Units
					if (script.lastwave) {
							Instantiate (t90s, clonePostion11, transform.rotation);
							Instantiate (t90s, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (robots, clonePostion14, transform.rotation);
							Instantiate (apcs, clonePostion15, transform.rotation);
							Instantiate (robots, clonePostion16, transform.rotation);
					} else {
							Instantiate (robots, clonePostion11, transform.rotation);
							Instantiate (apcs, clonePostion12, transform.rotation);
							Instantiate (robots, clonePostion13, transform.rotation);
							Instantiate (mcars, clonePostion14, transform.rotation);
							Instantiate (robots, clonePostion15, transform.rotation);
							Instantiate (t90s, clonePostion16, transform.rotation);
					}
			} else {		// One Units
					if (script.lastwave) {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (mcars, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
							Instantiate (t90s, clonePostion5, transform.rotation);
							Instantiate (robots, clonePostion6, transform.rotation);
					} else {
							Instantiate (robots, clonePostion1, transform.rotation);
							Instantiate (apcs, clonePostion2, transform.rotation);
							Instantiate (robots, clonePostion3, transform.rotation);
							Instantiate (robots, clonePostion4, transform.rotation);
							Instantiate (t90s, clonePostion5, transform.rotation);
							Instantiate (robots, clonePostion6, transform.rotation);
					}
			}
		}
		
		/// <summary>
		/// Used for every level outside 1 to 9. It ignores script.lastwave and always spawns six
		/// clones. Its x &lt;= 10 test for the left grid splits at the same point as the x &gt; 10
		/// test in the numbered gates, just with the branches in the opposite order.
		/// </summary>
		public virtual void GateN_Enemy () {
			if (transform.position.x <= 10) { // One Units
					Instantiate (t90s, clonePostion1, transform.rotation);
					Instantiate (robots, clonePostion2, transform.rotation);
					Instantiate (robots, clonePostion3, transform.rotation);
					Instantiate (robots, clonePostion4, transform.rotation);
					Instantiate (mcars, clonePostion5, transform.rotation);
					Instantiate (robots, clonePostion6, transform.rotation);
			} else {		// One Units
					Instantiate (robots, clonePostion11, transform.rotation);
					Instantiate (robots, clonePostion12, transform.rotation);
					Instantiate (robots, clonePostion13, transform.rotation);
					Instantiate (robots, clonePostion14, transform.rotation);
					Instantiate (apcs, clonePostion15, transform.rotation);
					Instantiate (robots, clonePostion16, transform.rotation);
			}
		}

}
