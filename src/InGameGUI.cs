using UnityEngine;
using System.Collections;

/// <summary>
/// The in-game GUI: its Mode (0 while playing, -1 before the start), whether the player may fire,
/// and the coins of this level.
/// </summary>
public class InGameGUI : MonoBehaviour {

    public int Mode;
    public bool is_fire_permitted = false;
    public int level_coins;

    // The touch that pressed start does not fire as well: firing is permitted from the next frame.
    public IEnumerator permit_to_fire()
    {
        yield return null;
        is_fire_permitted = true;
    }

    // The double coins reward: the coins this level earned are added once more to the saved coins.
    public void reward_video_add_coins()
    {
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + level_coins);
    }
}
