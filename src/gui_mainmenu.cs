/*
 * Drives the main menu's two pop-out button groups and the buttons inside them, reacting to the
 * object name that ontouchdown records for a tap. The login button toggles the leaderboard and
 * achievement buttons, and the info button toggles the two link buttons. Each toggle plays the
 * same slide clip forward to show the pair and backward to hide it, then deactivates the pair
 * after the reverse slide. Every handled tap calls touchcomplete, which clears the name so the tap
 * acts only once.
 */
using UnityEngine;
using GooglePlayGames;

public class gui_mainmenu : MonoBehaviour {
	
	ontouchdown otd;
	
	private int authenticated;
	public AudioClip click;
	
	public GameObject login_button;
	private bool login_on;
	public GameObject leaderboard_button;
	public GameObject achievement_button;
	
	public GameObject info_button;
	private bool info_on;
	public GameObject fb_button;
	public GameObject gplus_button;
	public string fb_link;
	public string gplus_link;
	
	void Awake(){
		otd = Camera.main.GetComponent<ontouchdown>();
	}
	// Use this for initialization
	void Start () {
		leaderboard_button.SetActive(false);
		achievement_button.SetActive(false);
		fb_button.SetActive(false);
		gplus_button.SetActive(false);
		// Read only here, so a sign-in that succeeds later is saved for the next load while this
		// field stays 0, and sign-in is attempted again each time the group opens.
		authenticated = PlayerPrefs.GetInt("authenticated",0);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(otd.touched_object == login_button.name){
			audio.PlayOneShot(click);
			
			if(!login_on){
				if(authenticated == 0){
					// The callback only records the result; the buttons open whether or not
					// sign-in succeeds.
					Social.localUser.Authenticate((bool success) => {
						if(success){
							PlayerPrefs.SetInt("authenticated",1);
						}else if(!success){
							PlayerPrefs.SetInt("authenticated",0);
						}
					});
				
				}
				login_button.animation.Play("button press rotate");
				
				// A slide-out still pending would hide the buttons shown again here.
				CancelInvoke("hidebuttons_play");
				leaderboard_button.SetActive(true);
				achievement_button.SetActive(true);

				
				// Rewinding to the start with speed 1 plays the slide forward from the beginning,
				// even if a reverse slide was halfway through.
				leaderboard_button.animation["leaderboard button"].normalizedTime =0.0f;
				achievement_button.animation["achievement button"].normalizedTime =0.0f;
				
				leaderboard_button.animation["leaderboard button"].speed = 1;
				achievement_button.animation["achievement button"].speed = 1;
								
				leaderboard_button.animation.Play("leaderboard button");
				achievement_button.animation.Play("achievement button");
				
				login_on = true;
			}else if(login_on){
				// Starting at the end with speed -1 plays the same clip backwards, sliding the
				// buttons out.
				leaderboard_button.animation["leaderboard button"].normalizedTime =1.0f;
				achievement_button.animation["achievement button"].normalizedTime =1.0f;
				
				leaderboard_button.animation["leaderboard button"].speed = -1;
				achievement_button.animation["achievement button"].speed = -1;
								
				leaderboard_button.animation.Play("leaderboard button");
				achievement_button.animation.Play("achievement button");
				// The 0.4 second delay gives the reverse slide time to run before the buttons are
				// deactivated.
				Invoke("hidebuttons_play",0.4f);

				login_on = false;
			}
			otd.touchcomplete(true);
		}
		
		if(otd.touched_object == info_button.name){
			audio.PlayOneShot(click);
			
			if(!info_on){
				info_button.animation.Play("button press rotate");
				
				CancelInvoke("hidebuttons_info");
				fb_button.SetActive(true);
				gplus_button.SetActive(true);
				
				// The link buttons reuse the leaderboard and achievement clip names, so their
				// animations must carry clips with those names.
				fb_button.animation["leaderboard button"].normalizedTime =0.0f;
				gplus_button.animation["achievement button"].normalizedTime =0.0f;
				
				fb_button.animation["leaderboard button"].speed = 1;
				gplus_button.animation["achievement button"].speed = 1;
								
				fb_button.animation.Play("leaderboard button");
				gplus_button.animation.Play("achievement button");				
				info_on = true;
			}else if(info_on){
				fb_button.animation["leaderboard button"].normalizedTime =1.0f;
				gplus_button.animation["achievement button"].normalizedTime =1.0f;
				
				fb_button.animation["leaderboard button"].speed = -1;
				gplus_button.animation["achievement button"].speed = -1;
								
				fb_button.animation.Play("leaderboard button");
				gplus_button.animation.Play("achievement button");
				Invoke("hidebuttons_info",0.4f);
				info_on = false;
			}
			otd.touchcomplete(true);
		}
		
		if(otd.touched_object == leaderboard_button.name){
			audio.PlayOneShot(click);
			leaderboard_button.animation.Play("button press size");
			Social.ShowLeaderboardUI();
			otd.touchcomplete(true);
		}
		
		if(otd.touched_object == achievement_button.name){
			audio.PlayOneShot(click);
			achievement_button.animation.Play("button press size");
			Social.ShowAchievementsUI();
			otd.touchcomplete(true);
		}
		
		if(otd.touched_object == fb_button.name){
			audio.PlayOneShot(click);
			fb_button.animation.Play("button press size");
			Application.OpenURL(fb_link);
			otd.touchcomplete(true);
		}
		
		if(otd.touched_object == gplus_button.name){
			audio.PlayOneShot(click);
			gplus_button.animation.Play("button press size");
			Application.OpenURL(gplus_link);
			otd.touchcomplete(true);
		}
	}
	/// <summary>
	/// Scheduled by the reverse slide, and cancelled if the pair is opened again first.
	/// </summary>
	void hidebuttons_play(){
		leaderboard_button.SetActive(false);
		achievement_button.SetActive(false);
		
	}
	void hidebuttons_info(){
		fb_button.SetActive(false);
		gplus_button.SetActive(false);
		
	}
}
