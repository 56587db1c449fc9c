/*
 * Chooses store links for the rate and more-games buttons and publishes them in static strings
 * that other scripts read. Awake and Start make the same choice: the Android or Amazon links,
 * picked by the inspector value plate_form, and then iOS links built from the ios ids, which
 * override both when running on an iPhone player. On Amazon, more_games_link1 is not reassigned
 * here, so it keeps its initial value or whatever another script writes.
 */
using UnityEngine;

public class links : MonoBehaviour {
	public enum game_for
	{
		android,amazon
	}
	public game_for plate_form;


	private string android_app_link = "https://play.google.com/store/apps/details?id=com.examplestudio.shooter";
	private string android_more_games = "https://play.google.com/store/apps/developer?id=Example+Studio";
	public string ios_rate_app = "IOS_APP_ID";
	public string ios_more_app = "IOS_APP_ID";
	private string amazon_app_link = "amzn://apps/android?p=com.examplestudio.gunner";
	private string amazon_more_games = "amzn://apps/android?p=com.examplestudio.gunner&showAll=1";


	/// <summary>
	/// These stay empty until Awake runs, so readers must not use them earlier.
	/// </summary>
	public static string rate_us_link = "";
	public static string more_games_link = "";
	public static string more_games_link1 = "https://play.google.com/store/apps/developer?id=Example+Studio";
		public static string privacy_link = "https://examplestudio.example/privacy";
	void Awake(){
		if (plate_form == game_for.android) {
			rate_us_link = android_app_link;
			more_games_link = android_more_games;
			more_games_link1 = android_more_games;
		} else {
			rate_us_link = amazon_app_link;
			more_games_link = amazon_more_games;
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// The ios fields are appended after the fixed prefix with no checking, so they must
			// hold just the numeric app id.
			rate_us_link = "itms-apps://itunes.apple.com/app/id"+ios_rate_app;
			more_games_link ="itms-apps://itunes.apple.com/app/id"+ios_more_app;
			more_games_link1 ="itms-apps://itunes.apple.com/app/id"+ios_more_app;
		}
	}
	/// <summary>
	/// This repeats the Awake choice, except that the Android branch leaves more_games_link1 alone.
	/// </summary>
	void Start () 
	{
		if (plate_form == game_for.android) {
			rate_us_link = android_app_link;
			more_games_link = android_more_games;
		} else {
			rate_us_link = amazon_app_link;
			more_games_link = amazon_more_games;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			rate_us_link = "itms-apps://itunes.apple.com/app/id"+ios_rate_app;
			more_games_link ="itms-apps://itunes.apple.com/app/id"+ios_more_app;
			more_games_link1 ="itms-apps://itunes.apple.com/app/id"+ios_more_app;
		}
	}
}
