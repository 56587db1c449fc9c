using UnityEngine;

/// <summary>
/// Sits on the main camera and keeps the level being played and the soldiers killed in it.
/// </summary>
public class GameManager : MonoBehaviour {

    public static int level_no;
    public static int soldier_killed;
}
