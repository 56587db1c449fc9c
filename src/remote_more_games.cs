/*
 * Replaces links.more_games_link1 with a link downloaded from one of five numbered pages and
 * fetches again after every scene load. fetch_new_url picks the page, stops any pending request
 * and starts a new one.
 */
using UnityEngine;
using System.Collections;

public class remote_more_games : MonoBehaviour {


	private string serverUrl = "http://adsmanager.example/1.html";
		string account_string = "";
	void Start () {
		fetch_new_url ();
	}
		void OnLevelWasLoaded(int level)
		{
			fetch_new_url ();
				
		}

	void Update () {
	}

	void MoreApps(){
		WWW www = new WWW(serverUrl);
		StartCoroutine("WaitForRequest", www);
	}
	
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		// check for errors
		if (www.error == null)
		{
			// The text is trimmed, so stray whitespace or newlines in the page do not make the URI
			// check fail.
			string received_link = www.text == null ? "" : www.text.Trim ();
			if (is_store_link (received_link))
				links.more_games_link1 = received_link;
		}
	}

	private static bool is_store_link(string value)
	{
		System.Uri uri;
		if (!System.Uri.TryCreate (value, System.UriKind.Absolute, out uri))
			return false;
		// Only absolute https, itms-apps or amzn URIs are accepted, and anything else keeps the
		// previous link.
		return uri.Scheme == System.Uri.UriSchemeHttps || uri.Scheme == "itms-apps" || uri.Scheme == "amzn";
	}
		void fetch_new_url()
		{
				account_string = "http://adsmanager.example/";
				// The integer Random.Range excludes its upper bound, so the page number is 1 to 5.
				int link = Random.Range (1, 6);
				serverUrl = account_string + link.ToString () + ".html";
				// The coroutine is started by name so that it can be stopped by the same name here
				// and in OnDestroy.
				StopCoroutine ("WaitForRequest");
				MoreApps ();
		}

		void OnDestroy()
		{
				StopCoroutine ("WaitForRequest");
		}
}
