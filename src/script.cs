using UnityEngine;

/// <summary>
/// The battle's level state. lastwave is false when the battle starts and true once the battle
/// clock (CountDisplay.game_time) has run down to 0.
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
		if (CountDisplay.game_time <= 0)
			lastwave = true;
	}
}
