using UnityEngine;
using System.Collections;
using GooglePlayGames;

/// <summary>
/// Shows the end-of-level board: crowd sound, camera move, times, stars, score upload and the
/// result buttons.
/// </summary>
public class billboard : MonoBehaviour {
	
	GameObject levelcomplete, stats;				// game objects externally referring to variable
	
	player_level_stats pls;							// for score display
	level_end le;									// level end flag
	TextMesh tv, tpv, ttv;							// for score display
	
	int authenticated;								// check for authentication
	
	public GameObject time_val;						// for score display
	public GameObject timepenalty_val;
	public GameObject totaltime_val;
	public GameObject cam;
	public GameObject buttons;
	public GameObject restart_button;				// reference ui buttons
	public GameObject mainmenu_button;
	public GameObject nextlevel_button;
	public GameObject leaderboard_button;
	
	public AudioClip[] mansound;					// crowd reaction
	ontouchdown otd;								// check for touch for buttons
	AudioSource[] crowdreaction;					// crowd reaction for stars
	
	public GameObject[] stars;						// stars reference
	bool playsoundonce = true;						// play crowd cheering sound
	
	public GameObject besttime;						// particle effect
	public GameObject prompt_user;					// prompt to play again gamobject
	GameObject prompt_bk, prompt_text;				// reference prompt bk and text
	
	public GameObject popupmsg;						// reference for popup message
	TextMesh popup_msg;								// textmesh reference
	
	public string leaderboard_ID;					// leaderboard ID
	
	GameObject guibuttons, levelbk;					// clean up the level

	void Awake() {
		levelcomplete = GameObject.FindGameObjectWithTag("level_end");
		stats = GameObject.FindGameObjectWithTag("stats");
		le = levelcomplete.GetComponent<level_end>();
		pls = stats.GetComponent<player_level_stats>();
		tv = time_val.GetComponent<TextMesh>();
		tpv = timepenalty_val.GetComponent<TextMesh>();
		ttv = totaltime_val.GetComponent<TextMesh>();
		otd = cam.GetComponent<ontouchdown>();
		crowdreaction = gameObject.GetComponents<AudioSource>();
		guibuttons = GameObject.FindGameObjectWithTag("gui controller");
		levelbk = GameObject.Find("level background");
		prompt_bk = prompt_user.transform.FindChild("dark bk").gameObject;
		prompt_text = prompt_user.transform.FindChild("text").gameObject;
		popup_msg = popupmsg.GetComponent<TextMesh>();
	}
	
	void Start() {
		if(GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen(Application.loadedLevelName + " Playing");
		}
		authenticated = PlayerPrefs.GetInt("authenticated", 0);
		buttons.SetActive(false);
		prompt_user.SetActive(false);
		init_prompt();
	}
	
	void Update() {
		// Runs every frame while the level is over, so movecamera gets scheduled again on each
		// frame; showscores is scheduled once, on the frame that playsound's flag marks as the first.
		if(le.islevelend) {
			if(playsoundonce) Invoke ("showscores", 3);
			playsound ();
			Invoke ("movecamera", 2);
		}
		// Once the stars have brought the buttons in, their taps are read every frame.
		if(buttons.activeSelf) buttonsinput();
	}
	
	void showscores () {
		
		// calculate time
		float time = pls.time_taken;
		int mins = Mathf.FloorToInt(time/60);
		int secs = Mathf.FloorToInt(time - (mins*60));
		// Hundredths of a second, e.g. 75.456 s shows as 1:15:45.
		int csecs = (int)((time - (int)time)*100);
		
		tv.text = string.Format("{0:0}:{1:00}:{2:00}",mins,secs,csecs);
		tpv.text = (pls.no_of_respawns * pls.time_penelty).ToString("0.00");
		
		// Each respawn adds time_penelty, e.g. 2 respawns at 5 s add 10 s to the total.
		float totaltime = time + (pls.no_of_respawns * pls.time_penelty);
		int minst = Mathf.FloorToInt(totaltime/60);
		int secst = Mathf.FloorToInt(totaltime - (minst*60));
		int csecst = (int)((totaltime - (int)totaltime)*100);
		
		ttv.text = string.Format("{0:0}:{1:00}:{2:00}",minst,secst,csecst);
		
		StartCoroutine(showstars());
		
		// Score is total time in milliseconds, e.g. 85.25 s submits 85250.
		long score = (long)(totaltime*1000);
		if(authenticated == 1) {
			// submit score online to leaderboard
			if(pls.stars_grabbed >= 3) {
				Social.ReportScore(score, leaderboard_ID, (bool success) => {
					popup_msg.text = success ? "SCORE SUBMITTED" : "UNABLE TO SUBMIT SCORE";
				});
				popupmsg.transform.parent.animation.Play("popup msg");
			}
			else {
				popup_msg.fontSize = 50;
				popup_msg.text = "NEED ATLEAST 3 STARS TO SUBMIT SCORE";
				popupmsg.transform.parent.animation.Play("popup msg");
			}
		}
		if(authenticated == 0) {
			popup_msg.fontSize = 50;
			popup_msg.text = "LOGIN TO USE LEADERBOARDS";
			popupmsg.transform.parent.animation.Play("popup msg");
		}
	}
	
	void movecamera () {
		// disable level and guis, so only popup is visible. Zoom out camera also
		guibuttons.SetActive(false);
		levelbk.SetActive(false);
		cam.gameObject.SetActive(true);
		Vector3 campos = cam.transform.position;
		Vector3 dest = transform.position + new Vector3(-2, 8, -8);
		// Moves only a fraction of the way toward the target above and behind the board on each
		// call.
		cam.transform.position = Vector3.Lerp(campos, dest, Time.deltaTime * 5);
	}
	
	void playsound () {
		if(playsoundonce) {
			crowdreaction[1].enabled = true;
			crowdreaction[2].enabled = true;
			audio.PlayOneShot(mansound[Random.Range(0, mansound.Length)]);
			playsoundonce = false;
		}
	}
	
	IEnumerator showstars() {
		// show stars one by one
		for(int i = 0; i < pls.stars_grabbed; i ++) {							
			stars[i].gameObject.SetActive(true);
			stars[i].animation.wrapMode = WrapMode.ClampForever;
			stars[i].animation.Play();
			yield return new WaitForSeconds(0.5f);
		}
		if(pls.best_time) {
			besttimeoccured();
		}
		buttonsinput();
	}
	
	void besttimeoccured() {
		// best time popping particle
		besttime.SetActive(true);
		besttime.animation.wrapMode = WrapMode.ClampForever;
		besttime.animation.Play();
	}
	
	void buttonsinput() {
		// animate buttons
		buttons.SetActive(true);
		buttons.animation.wrapMode = WrapMode.ClampForever;
		buttons.animation.Play();
		
		if(otd.touched_object == restart_button.gameObject.name) {
			Application.LoadLevel(Application.loadedLevel);
			otd.touchcomplete(true);
		}
		if(otd.touched_object == mainmenu_button.gameObject.name) {
			Application.LoadLevel("mainmenu");
			otd.touchcomplete(true);
		}
		if(otd.touched_object == nextlevel_button.gameObject.name) {
			// Next level opens only if the stored stars for this level reach 3; otherwise the
			// play-again prompt is shown.
			int stars = PlayerPrefs.GetInt(Application.loadedLevelName + " :stars_collected");
			if(stars >= 3) {
				Application.LoadLevel(Application.loadedLevel + 1);
			}
			else {
				StartCoroutine(play_again());
			}
			otd.touchcomplete(true);
		}
		if(otd.touched_object == leaderboard_button.name) {
			((PlayGamesPlatform) Social.Active).ShowLeaderboardUI(leaderboard_ID); 
			otd.touchcomplete(true);
		}
	}
	
	IEnumerator play_again() {
		prompt_user.SetActive(true);
		prompt_bk.animation.Play("prompt bk");
		prompt_text.animation.Play("prompt flyin");
		yield return new WaitForSeconds(2.5f);
		prompt_bk.animation.Play("popup bk fadeout");
		prompt_text.animation.Play("popup flyout");
	}
	
	void init_prompt () {
		// initially move all childs in popup a little farther away from camera
		prompt_user.transform.localPosition = transform.position * -1;
		// scale bk with screen
		prompt_bk.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		// Prompt text scales with screen width, e.g. 1280 pixels wide gives size 51.
		prompt_text.guiText.fontSize = Screen.width / 25;
	}
}
