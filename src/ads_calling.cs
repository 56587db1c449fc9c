/*
 * Rotates interstitial ads by sending method names from a chosen formation to components on the
 * same GameObject through SendMessage, and routes rewarded videos to one of two providers.
 * start_ad advances a cyclic formation number and calls assign_formation, which copies that
 * formation into selected_formation and fires its first entry; rotate_ads then steps through the
 * rest. Both entry points return early when ads are removed, either by the static flag or by the
 * "ads_removed" PlayerPref. show_reward remembers its caller so that ad_the_reward can grant coins
 * afterwards.
 */
using UnityEngine;

public class ads_calling : MonoBehaviour {
		public static bool ads_removed;
		private static int rotate_number;
		private int ads_called;
		private InGameGUI ingameGUI_script;
		private int ads_started_with;
		int total_ads_network = 2;
		string[] selected_formation;
		string[] formation_1 = new string[5] { "ShowInterstitial_Fb", "show_untiy_ad", "ShowFill_Fb", "show_CB_ins", "show_CB_home" };
		string[] formation_2 = new string[5] { "ShowInterstitial_Fb", "show_untiy_ad", "ShowFill_Fb", "show_CB_ins", "show_CB_home" };
		string[] formation_3 = new string[5] { "ShowInterstitial_Fb", "show_untiy_ad", "ShowFill_Fb", "show_CB_ins","show_CB_home" };


		int max_formations = 3;
		GameObject reward_caller;


		int start_ad_formation_counter  = 0;
		int ad_counter = 0;


		chartboost_implementation CB_script;
		unity_ads_calling unity_script;
		string my_text = "";
		void Start()
		{
				ads_called = 0;
				// selected_formation is sized from formation_1 and later overwritten element by
				// element, so no formation may be longer than this.
				selected_formation = new string[formation_1.Length];
				CB_script = this.gameObject.GetComponent<chartboost_implementation> ();
				unity_script = this.gameObject.GetComponent<unity_ads_calling> ();
		}
	
		public void start_ad()
		{

				if (ads_removed || PlayerPrefs.GetInt("ads_removed")==1)
						return;
				start_ad_formation_counter++;
				// The clamp only lifts a value below 1, and the wrap that follows makes successive
				// calls give 1, 2, 3, 1, and so on.
				start_ad_formation_counter = Mathf.Clamp (start_ad_formation_counter, 1,100);
				if (start_ad_formation_counter > max_formations)
						start_ad_formation_counter = 1;
				assign_formation (start_ad_formation_counter);

		}
	void start_ad_dev()
	{

		if (!ads_removed )
			PlayerPrefs.GetInt ("ads_removed");
	}
		public void rotate_ads()
		{
			if (ads_removed || PlayerPrefs.GetInt("ads_removed")==1)
				return;
			ad_counter++;
			// assign_formation leaves ad_counter at 0, so with five entries later calls send
			// entries 1, 2, 3, 4, then 0 again.
			if (ad_counter >= selected_formation.Length)
				ad_counter = 0;
			// A receiver with this method name must exist on this GameObject, or Unity logs an
			// error for the unanswered message.
			this.gameObject.SendMessage (selected_formation[ad_counter]);
	}
	
		public void assign_formation(int id)
		{
			// The formation comes from start_ad_formation_counter, and any value outside 1 to 3
			// leaves selected_formation as it was.
			switch(start_ad_formation_counter)
			{
				case 1:
					for(int i=0;i<formation_1.Length;i++)
						selected_formation[i] = formation_1[i];
					break;
    		case 2:
					for(int i=0;i<formation_1.Length;i++)
						selected_formation[i] = formation_2[i];
					break;
				case 3:
					for(int i=0;i<formation_1.Length;i++)
						selected_formation[i] = formation_3[i];
					break;

			}


				ad_counter = 0;
				this.gameObject.SendMessage (selected_formation[ad_counter]);
		}

		int debug_ad_counter =0;

		public bool is_reward_avail()
		{
				bool temp = false;
			// CB_script takes priority, and unity_script is asked only when it has no reward
			// ready.
			if (CB_script.is_reward_avail ()) {
				temp = true;
			} else if (unity_script.is_ad_available ()) {
				temp = true;
			}
			else 
				temp = false;
			return temp;
		}

		public void show_reward(GameObject caller)
		{
				// ad_the_reward reads this value later, once the video has finished.
				reward_caller = caller;
				if (CB_script.is_reward_avail ()) {
						CB_script.show_CB_reward_video ();
			                        
				} else if (unity_script.is_ad_available ()) {
						unity_script.show_ad ();
			}
			
		}

		public void ad_the_reward()
		{
			if (reward_caller == null)
				return;
			// Only callers tagged "double_coins" get a reward, and InGameGUI is looked up again on
			// every call.
			if (reward_caller.tag == "double_coins") {               
		ingameGUI_script = FindObjectOfType(typeof(InGameGUI)) as InGameGUI;

                      
			if (ingameGUI_script != null) {
				ingameGUI_script.reward_video_add_coins ();
	 	 	      		}
				}
		}
		public void debug_rotate_ad()
		{
				// This cycles through formation_1 with its own counter and never touches
				// ad_counter.
				this.gameObject.SendMessage (formation_1[debug_ad_counter]);
				debug_ad_counter++;
				if (debug_ad_counter >= formation_1.Length)
						debug_ad_counter = 0;

		}
}
