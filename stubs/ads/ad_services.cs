// Plain stand-ins for the ad services' SDK scripts on the ads object, not the services: each logs the
// ad it is asked for. A reward video plays only when the scene marks one loaded, and its completion
// calls ad_the_reward back on the ads object, as the service's callback does.
using UnityEngine;

public class chartboost_implementation : MonoBehaviour {

    public bool reward_loaded = false;

    public bool is_reward_avail() { return reward_loaded; }
    public void show_CB_reward_video() { Debug.Log("Chartboost: reward video"); gameObject.SendMessage("ad_the_reward"); }
    public void show_CB_ins() { Debug.Log("Chartboost: interstitial"); }
    public void show_CB_home() { Debug.Log("Chartboost: home ad"); }
}

public class unity_ads_calling : MonoBehaviour {

    public bool reward_loaded = false;

    public bool is_ad_available() { return reward_loaded; }
    public void show_ad() { Debug.Log("Unity Ads: reward video"); gameObject.SendMessage("ad_the_reward"); }
    public void show_untiy_ad() { Debug.Log("Unity Ads: interstitial"); }
}

public class Fb_Rect_banner : MonoBehaviour {

    public void show_fb_banner_rect() { Debug.Log("Facebook: rect banner"); }
    public void ShowInterstitial_Fb() { Debug.Log("Facebook: interstitial"); }
    public void ShowFill_Fb() { Debug.Log("Facebook: fill ad"); }
}

public class Fb_custom_banner : MonoBehaviour {

    public void show_fb_custom_banner() { Debug.Log("Facebook: custom banner"); }
    public void dispose_custom_banner() { Debug.Log("Facebook: custom banner disposed"); }
}
