using UnityEngine;

/// <summary>
/// The battle's level state. lastwave is false when the battle starts and turns true from the
/// first frame in which at most one carrier (an active ship_move) is left in the scene: the last
/// carrier's wave is the last wave. It stays true for the rest of that battle.
/// </summary>
[System.Serializable]
public class script : MonoBehaviour {

	[System.NonSerialized]
	public static bool lastwave;

	public void Start ()
	{
		lastwave = false;
	}

	public void Update ()
	{
		if (!lastwave && FindObjectsOfType (typeof (ship_move)).Length <= 1)
			lastwave = true;
	}
}
