/*
 * Runs the in-game pause menu. The pause button or Escape opens it and slows time almost to a
 * stop, and touches reported by the ontouchdown component on the GUI camera drive resume, restart,
 * main menu and a quit confirmation. Each menu button plays its press animation and then calls its
 * handler through Invoke, with the animation speed and the delay scaled against the near-zero time
 * scale so both run in real time. The driving buttons under the tagged GUI controller are hidden
 * while paused and shown again when play resumes.
 */
using UnityEngine;

public class pause : MonoBehaviour {
	
	public GameObject pausemenu;
	public GameObject pausemenubk;
	public GameObject pauseexitmenu;
	
	public GameObject checkpoint_button;
 
	
	public GameObject resume_button;
	public GameObject restart_button;
	public GameObject mainmenu_button;
	public GameObject exit_button;
	
	public GameObject exit_yes_button;
	public GameObject exit_no_button;
	
	public GameObject background;
	
	public GameObject guicamera;
	
	public ontouchdown otd;
	
	bool paused;
	
	public GUITexture[] hidebuttons;
	
	public AudioClip click;
	
	void Awake()
	{
		otd= guicamera.GetComponent<ontouchdown>();
		// These are the buttons toggled by hideguibuttons and showguibuttons.
		hidebuttons= GameObject.FindGameObjectWithTag("gui controller").GetComponentsInChildren<GUITexture>();
	}
	
	void Start () 
	{
	pausemenu.SetActive(false);
	pausemenubk.SetActive(false);
	pauseexitmenu.SetActive(false);
	}
	
	void Update()
	{
		
		
		if(otd.touched_object==gameObject.name || Input.GetKeyUp(KeyCode.Escape))
        {
			pausemenubk.SetActive(true);
			pausemenu.SetActive(true);
			audio.PlayOneShot(click);
			// The checkpoint button is hidden while the menu is open and shown again by resume.
			checkpoint_button.SetActive(false);
			pausein();
			otd.touchcomplete(true);
        } 
		
		if(otd.touched_object==resume_button.gameObject.name)
		{
			
			// With timeScale at 0.0001, a speed of 1/timeScale = 10000 lets the press animation
			// play at its normal real-time pace, and the Invoke delay of timeScale*0.3 likewise
			// lasts about 0.3 real seconds.
			resume_button.animation["gui button down"].speed = 1f/Time.timeScale;
			resume_button.animation.Play("gui button down");
			audio.PlayOneShot(click);
			checkpoint_button.SetActive(true);
			Invoke("pauseout", Time.timeScale * 0.3f);
			otd.touchcomplete(true);
		}
		
		if(otd.touched_object==restart_button.gameObject.name)
		{
			
			restart_button.animation["gui button down"].speed= 1f/Time.timeScale;
			restart_button.animation.Play("gui button down");
			audio.PlayOneShot(click);
			Invoke("restart", Time.timeScale * 0.3f);
			otd.touchcomplete(true);
		}
		
		if(otd.touched_object==mainmenu_button.gameObject.name)
		{
			 
			mainmenu_button.animation["gui button down"].speed= 1f/Time.timeScale;
			mainmenu_button.animation.Play("gui button down");
			audio.PlayOneShot(click);
			Invoke("mainmenu", Time.timeScale * 0.3f);
			otd.touchcomplete(true);
		}
		
		if(otd.touched_object==exit_button.gameObject.name)
		{
			 
			exit_button.animation["gui button down"].speed= 1f/Time.timeScale;
			exit_button.animation.Play("gui button down");
			audio.PlayOneShot(click);
			Invoke("exit", Time.timeScale * 0.3f);
			otd.touchcomplete(true);
		}
		
		if(otd.touched_object==exit_yes_button.gameObject.name)
		{
			 
			exit_yes_button.animation["gui button down"].speed= 1f/Time.timeScale;
			exit_yes_button.animation.Play("gui button down");
			audio.PlayOneShot(click);
			Invoke("exityes", Time.timeScale * 0.3f);
			otd.touchcomplete(true);
		}
		
		if(otd.touched_object==exit_no_button.gameObject.name)
		{
			 
			exit_no_button.animation["gui button down"].speed= 1f/Time.timeScale;
			exit_no_button.animation.Play("gui button down");
			audio.PlayOneShot(click);
			Invoke("exitno", Time.timeScale * 0.3f);
			otd.touchcomplete(true);
		}
	}
	
	void pausein()
	{
		hideguibuttons();
		// The menu's clicks stay audible while the listener is muted, unless sound fx are off.
		audio.ignoreListenerVolume= AudioListener.volume > 0;
		AudioListener.volume= 0;
		// A scale of exactly zero would make the 1/timeScale speeds here and in Update infinite.
		Time.timeScale= 0.0001f;
		background.animation["background anim"].wrapMode= WrapMode.PingPong;
		// The same scaling as the buttons keeps the background moving in real time while the game
		// is paused.
		background.animation["background anim"].speed= 1f/Time.timeScale;
		background.animation.Play("background anim");
	}
	
	void pauseout()
	{
		// Time is restored first because the time scale carries over into a newly loaded scene,
		// which restart and mainmenu load straight after calling this.
		Time.timeScale= 1.0f;
		// Sound fx come back only when the saved setting has them on, as level_music sets them.
		AudioListener.volume=PlayerPrefs.GetInt("sound_fx",1);
		pausemenu.SetActive(false);
		pausemenubk.SetActive(false);
		showguibuttons();
	}
	
	void restart()
	{
		pauseout();
		Application.LoadLevel(Application.loadedLevel);
	}
	
	void mainmenu()
	{
		pauseout();
		Application.LoadLevel("mainmenu");
	}
	
	void exit()
	{
		// The quit confirmation replaces the main pause panel; exitno swaps them back, and the
		// game stays paused throughout.
		pausemenu.SetActive(false);
		pauseexitmenu.SetActive(true);
	}
	
	void exityes()
	{
		Application.Quit();
	}
	
	void exitno()
	{
		pauseexitmenu.SetActive(false);
		pausemenu.SetActive(true);
	}
	
	void hideguibuttons()
	{
		for(int i=0; i< hidebuttons.Length; i++)
		{
			hidebuttons[i].enabled= false;
		}
	}
	
	void showguibuttons()
	{
		for(int i=0; i< hidebuttons.Length; i++)
		{
			hidebuttons[i].enabled= true;
		}
	}
}
