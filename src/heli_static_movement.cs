using UnityEngine;

/// <summary>
/// The player's movement for a static scenery; game_starter enables it when the scenery is static.
/// </summary>
public class heli_static_movement : MonoBehaviour {
}
