/*
 * Loads the scene with build index a when any collider enters this trigger.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Trigger_LevelPass : MonoBehaviour {

	public int a;

	public void OnTriggerEnter () {
		Application.LoadLevel(a);
	}
}
