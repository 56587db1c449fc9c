using UnityEngine;

/// <summary>
/// Keeps whether this is the developer release, which supermode unlocks and saves as pref "dev_rel";
/// Awake restores it on the next launch.
/// </summary>
public class read_date : MonoBehaviour {

    public static bool dev_release;

    void Awake()
    {
        if (PlayerPrefs.GetInt("dev_rel") == 1)
        {
            dev_release = true;
        }
    }
}
