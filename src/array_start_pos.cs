using UnityEngine;

/// <summary>
/// Sits on each scenery prefab: whether the player stays in place there, which enemy prefabs the
/// level spawns and the slots they spawn at.
/// </summary>
public class array_start_pos : MonoBehaviour {

    public bool is_static;
    public int[] level_elements;
    public Transform[] array_enemy_pos;
}
