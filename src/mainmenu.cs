/*
 * Runs the main menu as a set of screens driven from Update. Until the first tap, the intro camera
 * move plays. After that, the main screen reads taps while no sub-screen is open, and the play,
 * settings and exit flags each route input to their own screen handler. mainmenuscreenflag is
 * raised while any of the three flags is set and cleared once all are false, which re-enables the
 * main buttons. Each screen enters by playing a camera clip forward and leaves by playing it
 * backward, and every handled tap calls touchcomplete.
 */
using UnityEngine;
using System.Collections;

public class mainmenu : MonoBehaviour {
	
	private bool gamestart;
	public GameObject cam;
	public GameObject gui;
	public GameObject play_collider;
	public GameObject setting_collider;
	public GameObject exit_collider;
	public GameObject enterthegame_text;
	
	public GameObject confirmexit;

	public AudioClip click;
	ontouchdown otd;
	
	private bool exitispressed;
	private GameObject exit_yes;
	private GameObject exit_no;
	
	private bool playonce;
	

	[HideInInspector]
	public bool settingispressed;
	public GameObject settingmenu;
	private GameObject setting_back;
	public bool savesetting;
	
	
	[HideInInspector]
	public bool playispressed;
	public GameObject levelselect_menu;
	private GameObject level_back;
	
	[HideInInspector]	
	public bool mainmenuscreenflag;
	
	void Awake(){
		otd = Camera.main.GetComponent<ontouchdown>();
		
		//exit_colliders
		exit_yes = confirmexit.transform.FindChild("yes").gameObject;
		exit_no = confirmexit.transform.FindChild("no").gameObject;		
		
		
		setting_back = settingmenu.transform.FindChild("back").gameObject;
		
		level_back = levelselect_menu.transform.FindChild("back").gameObject;
	}
	// Use this for initialization
	void Start () {
		
		if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen("Main Menu");
		
		settingmenu.SetActive(false);
		levelselect_menu.SetActive(false);
		
		//Anim wrapper on
		cam.animation["mainmenu camera"].wrapMode = WrapMode.Once;
		gui.animation["mainmenu menu"].wrapMode = WrapMode.Once;
		
		cam.animation["exit menu"].wrapMode = WrapMode.Once;
		
		cam.animation["settings menu"].wrapMode = WrapMode.Once;
		cam.animation["level_select menu"].wrapMode = WrapMode.Once;
		confirmexit.animation["confirmexit"].wrapMode = WrapMode.Once;

		
	}
	
	// Update is called once per frame
	void Update () {
		if(!gamestart)
		{
			// Started by name each frame until gamestart is set; each run acts only on touches
			// that began in that frame.
			StartCoroutine("enterthegame");
		}
		
			
		if(mainmenuscreenflag==false)
		{
			selectmenu();	
		}
		if(exitispressed==true){
			mainmenuscreenflag = true;
			confirmexitmenu();
		}
		if(settingispressed==true){
			mainmenuscreenflag =true;
			presssettings();
		}
		if(playispressed==true){
			mainmenuscreenflag=true;
			pressplay();
		}
		if(exitispressed==false && settingispressed==false && playispressed==false){
			mainmenuscreenflag=false;
		}
			
	
	}
	IEnumerator enterthegame()
	{
		foreach(Touch mtouch in Input.touches){
			// A tapCount of 1 or less keeps a double tap from starting the intro.
			if(mtouch.phase==TouchPhase.Began && mtouch.tapCount<=1){
				cam.animation.Play("mainmenu camera");
				// The menu appears only after the camera clip's full length has passed.
				yield return new WaitForSeconds (cam.animation["mainmenu camera"].clip.length);
				gui.animation.Play("mainmenu menu");
				enterthegame_text.SetActive(false);
				gamestart = true;	
			}
		}
	}
	void selectmenu()
	{
			if(otd.touched_object== play_collider.gameObject.name){
				play_collider.transform.parent.gameObject.animation.Play("mainmenu play");
				audio.PlayOneShot(click);
				levelselect_menu.SetActive(true);
				cam.animation["level_select menu"].normalizedTime =0.0f;
				cam.animation["level_select menu"].speed = 1;
				cam.animation.Play("level_select menu");
				playispressed = true;
				otd.touchcomplete(true);				
			}
			if(otd.touched_object==setting_collider.gameObject.name){
				setting_collider.transform.parent.gameObject.animation.Play("mainmenu setting");
				audio.PlayOneShot(click);
				settingmenu.SetActive(true);
				cam.animation["settings menu"].normalizedTime =0.0f;
				cam.animation["settings menu"].speed =1;
				cam.animation.Play("settings menu");
				settingispressed = true;
				otd.touchcomplete(true);
			}
			// The back key on the main screen opens the exit prompt the same way as tapping exit.
			if(otd.touched_object==exit_collider.gameObject.name || Input.GetKeyDown(KeyCode.Escape)){
				exit_collider.transform.parent.gameObject.animation.Play("mainmenu exit");
				audio.PlayOneShot(click);
				StartCoroutine("pressexit");
				otd.touchcomplete(true);
			}		
	}
	IEnumerator pressexit()
	{	
		cam.animation["exit menu"].normalizedTime =0.0f;
		cam.animation["exit menu"].speed = 1;
		cam.animation.Play("exit menu");
		// exitispressed is set only after the camera clip has run and the prompt has started, so
		// the main buttons stay live until then.
		yield return new WaitForSeconds(cam.animation["exit menu"].clip.length);
		confirmexit.SetActive(true);
		confirmexit.animation["confirmexit"].normalizedTime =0.0f;
		confirmexit.animation.Play("confirmexit");
		exitispressed = true;
	}
	void confirmexitmenu()
	{
		if(otd.touched_object==exit_yes.gameObject.name){
			audio.PlayOneShot(click);
			confirmexit.animation.Play("confirmexit");
			// Application.Quit does nothing in the editor, and clearing the flag there returns
			// control to the main screen.
			Application.Quit();
			exitispressed = false;
		}
		if(otd.touched_object==exit_no.gameObject.name || Input.GetKeyDown(KeyCode.Escape)){
			audio.PlayOneShot(click);
			// Playing the exit clip backward from its end moves the camera back to the main
			// screen.
			cam.animation["exit menu"].normalizedTime =1.0f;
			cam.animation["exit menu"].speed = -1;
			cam.animation.Play("exit menu");
			confirmexit.SetActive(false);
			exitispressed = false;
			otd.touchcomplete(true);

		}		
	}
	void presssettings()
	{
		if(otd.touched_object==setting_back.gameObject.name || Input.GetKeyDown(KeyCode.Escape)){
			setting_back.animation.Play("back button");
			audio.PlayOneShot(click);
			cam.animation["settings menu"].normalizedTime = 1.0f;
			cam.animation["settings menu"].speed = -1;
			cam.animation.Play("settings menu");
			// Deactivation waits for the clip's length, so the reverse move finishes with the
			// panel still visible.
			Invoke("disablesetting",cam.animation["settings menu"].length);
			settingispressed = false;
			// Raised on leaving settings and never cleared here.
			savesetting=true;
			otd.touchcomplete(true);
		}
		
	}
	void disablesetting()
	{
		settingmenu.SetActive(false);
	}
	
	void pressplay(){
		if(otd.touched_object==level_back.gameObject.name || Input.GetKeyDown(KeyCode.Escape)){
			level_back.animation.Play("back button");
			audio.PlayOneShot(click);
			cam.animation["level_select menu"].normalizedTime =1.0f;
			cam.animation["level_select menu"].speed = -1;
			cam.animation.Play("level_select menu");
			// As with settings, the level panel is hidden only after the reverse camera move has
			// run its full length.
			Invoke("disableselectmenu",cam.animation["level_select menu"].length);
			playispressed = false;
			otd.touchcomplete(true);
		}
	}
	void disableselectmenu()
	{
		levelselect_menu.SetActive(false);
	}

}
