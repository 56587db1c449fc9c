using UnityEngine;

/// <summary>
/// The player's movement for a moving scenery; game_starter enables it when the scenery is not static.
/// </summary>
public class bird_movement_1 : MonoBehaviour {
}
