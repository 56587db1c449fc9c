/*
 * Hides an unlock behind repeated clicks: once clicked() reaches how_much_click, the input field
 * and submit button appear and a passphrase is downloaded. Typing that value and submitting sets
 * read_date.dev_release, persists "dev_rel" and shows two banner components on the object tagged
 * "ads_obj". The object deactivates itself at Start unless the stored "which_country" matches a
 * fixed value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class supermode : MonoBehaviour {

	public string serverUrl = "http://proadmanager.example/prouser.html";
	public int how_much_click = 5;
	int counter_for_super_mode =0;
	string recived_string="";
	public GameObject submit_btn;
	public InputField input_string_holder;
	GameObject ads_obj;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetString("which_country")!="Pakistan")
			this.gameObject.SetActive(false);
		if(GameObject.FindGameObjectWithTag("ads_obj")!=null)
			ads_obj = GameObject.FindGameObjectWithTag("ads_obj");
	}
	public void clicked()
	{
		counter_for_super_mode++;
		// The counter is never reset, so every click past the threshold starts another download.
		if(counter_for_super_mode>=how_much_click)
		{
			input_string_holder.gameObject.SetActive(true);
			submit_btn.SetActive(true);
			connect_server();
		}
	}

	void connect_server(){
		WWW www = new WWW(serverUrl);
		StartCoroutine(WaitForRequest(www));
	}
	
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		// check for errors
		if (www.error == null)
		{
			// A failed or unfinished request leaves recived_string empty, and the check in submit
			// then rejects every input.
			recived_string = www.text;
		}

	}

	public void submit(){
		if(!string.IsNullOrEmpty(recived_string) && input_string_holder.text == recived_string)
		{
			read_date.dev_release = true;
			// The flag is stored in PlayerPrefs so that it persists across restarts, while
			// read_date.dev_release only lasts for this session.
			PlayerPrefs.SetInt("dev_rel",1);
			input_string_holder.gameObject.SetActive(false);
			submit_btn.SetActive(false);
			if(ads_obj!=null)
			{
				ads_obj.GetComponent<Fb_Rect_banner>().show_fb_banner_rect();
				ads_obj.GetComponent<Fb_custom_banner>().show_fb_custom_banner();
			}
		}
	}

}
