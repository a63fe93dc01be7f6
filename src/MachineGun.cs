using UnityEngine;

/// <summary>
/// A machine gun on the player. FPSPlayer only looks it up by type.
/// </summary>
[System.Serializable]
public class MachineGun : MonoBehaviour {
}
