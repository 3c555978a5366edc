/*
 * Runs the settings screen. Start loads the control type, control size, music, sound fx, graphics
 * and camera choices from PlayerPrefs. Each frame, Update checks which child label ontouchdown
 * reports as touched, records the matching choice, then redraws every option group so the chosen
 * one stands out. Values are staged with PlayerPrefs.Set calls and written out only when mainmenu
 * raises its savesetting flag. The music choice sets the main menu AudioSource volume, and the
 * graphics choice goes to the graphics_level component. Awake must finish its lookups before Start
 * captures the base label scales that the highlighting multiplies.
 */
using UnityEngine;

public class settings : MonoBehaviour {
	/// <summary>
	/// Child option objects found by name in Awake; their names are also what controltype compares
	/// against the touched object's name.
	/// </summary>
	GameObject setting_touch;GameObject setting_tilt;GameObject setting_small;GameObject setting_large;ontouchdown otd;mainmenu mm;
	public GameObject mainmenuscript;
	/// <summary>
	/// selectcontrol holds "touch" or "tilt"; controlsize holds 0 for small and 1 for large.
	/// </summary>
	public string selectcontrol;public int controlsize;
	TextMesh touch_mesh;	TextMesh tilt_mesh;	TextMesh small_mesh;	TextMesh large_mesh;
	Vector3 touchsize; Vector3 tiltsize; Vector3 smallsize; Vector3 largesize;
	public AudioClip click;
	public GameObject mainmenusound; AudioSource bkmusic;
	GameObject bkmusic_on;GameObject bkmusic_off;
	TextMesh bkmusic_on_mesh ;TextMesh bkmusic_off_mesh;
	GameObject soundfx_on;GameObject soundfx_off;
	TextMesh soundfx_on_mesh ;TextMesh soundfx_off_mesh;
	graphics_level gl; GameObject graphics_low; GameObject graphics_mid;GameObject graphics_high;
	TextMesh graphics_low_mesh; TextMesh graphics_mid_mesh; TextMesh graphics_high_mesh;
	GameObject camera_fixed;GameObject camera_dynamic;TextMesh camera_fixed_mesh;TextMesh camera_dynamic_mesh;
	/// <summary>
	/// Each mirrors a PlayerPrefs key read in Start: 0 or 1, except graphics, which is 0 to 2. Only
	/// these values have a highlight branch.
	/// </summary>
	public int backgroundmusic; public int soundfx;public int graphics;public int camera_mode;
	
	/// <summary>
	/// Every lookup here must succeed or the chained calls fail: each named child must exist under
	/// this transform, an object called "graphics level" must exist, and the main camera must carry
	/// ontouchdown.
	/// </summary>
	void Awake () {
		mm = mainmenuscript.GetComponent<mainmenu>();
		setting_tilt = transform.FindChild("tilt").gameObject;setting_touch = transform.FindChild("touch").gameObject;
		setting_small = transform.FindChild("small").gameObject;setting_large = transform.FindChild("large").gameObject;
		bkmusic_on = transform.FindChild("music on").gameObject;bkmusic_off = transform.FindChild("music off").gameObject;
		soundfx_on = transform.FindChild("sound fx on").gameObject;soundfx_off = transform.FindChild("sound fx off").gameObject;
		graphics_low = transform.FindChild("graphics low").gameObject;graphics_mid = transform.FindChild("graphics mid").gameObject;graphics_high = transform.FindChild("graphics high").gameObject;
		camera_fixed = transform.FindChild("fixed").gameObject;camera_dynamic = transform.FindChild("dynamic").gameObject;
		otd = Camera.main.GetComponent<ontouchdown>();
		gl = GameObject.Find ("graphics level").GetComponent<graphics_level>();
		touch_mesh = setting_touch.GetComponent<TextMesh>();
		tilt_mesh = setting_tilt.GetComponent<TextMesh>();
		small_mesh = setting_small.GetComponent<TextMesh>();
		large_mesh = setting_large.GetComponent<TextMesh>();
		bkmusic_off_mesh  = bkmusic_off.GetComponent<TextMesh>();
		bkmusic_on_mesh = bkmusic_on.GetComponent<TextMesh>();
		soundfx_off_mesh  = soundfx_off.GetComponent<TextMesh>();
		soundfx_on_mesh = soundfx_on.GetComponent<TextMesh>();
		graphics_low_mesh = graphics_low.GetComponent<TextMesh>();
		graphics_mid_mesh = graphics_mid.GetComponent<TextMesh>();
		graphics_high_mesh = graphics_high.GetComponent<TextMesh>();
		camera_fixed_mesh = camera_fixed.GetComponent<TextMesh>();
		camera_dynamic_mesh = camera_dynamic.GetComponent<TextMesh>();
		bkmusic = mainmenusound.GetComponent<AudioSource>();
	}
	
	void Start()
	{
		selectcontrol   = PlayerPrefs.GetString("control_type", "tilt");
		// No default is passed, so an unsaved size reads as 0 and the small option starts
		// selected.
		controlsize = PlayerPrefs.GetInt("control_size");
		backgroundmusic = PlayerPrefs.GetInt("background_music", 1);
		soundfx = PlayerPrefs.GetInt("sound_fx", 1);
		graphics = PlayerPrefs.GetInt("graphics_level", 1);
		camera_mode = PlayerPrefs.GetInt("camera_mode", 0);
		// Base scales are captured once before any highlight runs, so later scaling multiplies
		// these originals rather than compounding each frame.
		touchsize = setting_touch.transform.localScale; tiltsize = setting_tilt.transform.localScale; smallsize = setting_small.transform.localScale ; largesize = setting_large.transform.localScale;controltypehighlight();
		
		//Analytics
		if(GoogleAnalytics.instance){
		GoogleAnalytics.instance.LogScreen("Settings Accessed");
		if(camera_mode==0){GoogleAnalytics.instance.LogScreen("Camera - Fixed"); }
		if(camera_mode==1){GoogleAnalytics.instance.LogScreen("Camera - Dynamic"); }		
		}

	}
	// Update is called once per frame
	void Update () {
		// controltype runs first so a choice made this frame is already drawn by
		// controltypehighlight in the same frame.
		controltype();
		controltypehighlight();
		// The Set calls in controltype only stage values; they are written out here when mainmenu
		// raises savesetting, and the flag is cleared so each request saves once.
		if(mm.savesetting)
		{
			PlayerPrefs.Save();
			mm.savesetting = false;
		}

		// Only 0 and 1 change the volume; any other stored value leaves the music source as it
		// was.
		if(backgroundmusic == 0)
		{ bkmusic.volume = 0;}
		if(backgroundmusic == 1)
		{bkmusic.volume = 1;}
	}

	/// <summary>
	/// Each branch compares the name ontouchdown reports against one option's name, stores the
	/// matching value in its field and in PlayerPrefs, plays the click and calls touchcomplete. The
	/// checks are separate ifs, so the later comparisons still run against whatever touched_object
	/// holds after touchcomplete.
	/// </summary>
	void controltype()
	{
		if(otd.touched_object == setting_touch.name)
		{			
		selectcontrol = "touch";PlayerPrefs.SetString("control_type",selectcontrol);
		audio.PlayOneShot(click);otd.touchcomplete();}
		if(otd.touched_object == setting_tilt.name)
		{
		selectcontrol = "tilt";PlayerPrefs.SetString("control_type",selectcontrol);
		audio.PlayOneShot(click);otd.touchcomplete();}
		if(otd.touched_object == setting_small.name)
		{
		controlsize = 0;PlayerPrefs.SetInt("control_size",controlsize);
		audio.PlayOneShot(click);otd.touchcomplete();}
		if(otd.touched_object == setting_large.name)
		{
		controlsize = 1;PlayerPrefs.SetInt("control_size",controlsize);
		audio.PlayOneShot(click);otd.touchcomplete();}

		if(otd.touched_object == bkmusic_on.name)
		{
			backgroundmusic = 1;PlayerPrefs.SetInt("background_music",backgroundmusic);
			audio.PlayOneShot(click);otd.touchcomplete();}
		if(otd.touched_object == bkmusic_off.name)
		{
			 backgroundmusic = 0;PlayerPrefs.SetInt("background_music",backgroundmusic);
			audio.PlayOneShot(click);otd.touchcomplete();}
	
		if(otd.touched_object == soundfx_on.name)
		{
			soundfx = 1;PlayerPrefs.SetInt("sound_fx",soundfx);
			audio.PlayOneShot(click);otd.touchcomplete();}
		if(otd.touched_object == soundfx_off.name)
		{
			soundfx = 0;PlayerPrefs.SetInt("sound_fx",soundfx);
			audio.PlayOneShot(click);otd.touchcomplete();}
		

		// Graphics choices are also pushed straight into graphics_level.g_level, so that component
		// sees the new level without reading PlayerPrefs.
		if(otd.touched_object == graphics_low.name)
		{graphics = 0;gl.g_level = graphics;PlayerPrefs.SetInt("graphics_level",graphics);
		 audio.PlayOneShot(click);otd.touchcomplete();}
		if(otd.touched_object == graphics_mid.name)
		{graphics = 1;gl.g_level = graphics;PlayerPrefs.SetInt("graphics_level",graphics);
		audio.PlayOneShot(click);otd.touchcomplete();}
		if(otd.touched_object == graphics_high.name)
		{graphics = 2;gl.g_level = graphics;PlayerPrefs.SetInt("graphics_level",graphics);
		audio.PlayOneShot(click);otd.touchcomplete();}
		
		if(otd.touched_object == camera_fixed.name)
		{camera_mode =  0;PlayerPrefs.SetInt("camera_mode",camera_mode);
		audio.PlayOneShot(click);otd.touchcomplete();}
		if(otd.touched_object == camera_dynamic.name)
		{
			camera_mode = 1;PlayerPrefs.SetInt("camera_mode",camera_mode);
			audio.PlayOneShot(click);otd.touchcomplete();}

		}
	
	/// <summary>
	/// Paints the chosen option of each group in the highlight colour and enlarges it, and resets
	/// the others to the plain colour and a base or reduced scale. A value with no matching branch
	/// leaves that group as it was last drawn.
	/// </summary>
	void controltypehighlight()
	{
		if (selectcontrol == "touch")
		{
			touch_mesh.color = new Color(255, 174, 0);
			tilt_mesh.color = new Color(255, 255, 255);
			// Scaling multiplies the base captured in Start. With touchsize (1,1,1), the selected
			// touch label becomes (1.5,1.5,1.5) on every frame instead of growing.
			setting_touch.transform.localScale = touchsize*1.5f;
			setting_tilt.transform.localScale = tiltsize;
		}
		if (selectcontrol == "tilt")
		{
			tilt_mesh.color = new Color(255, 174, 0);
			touch_mesh.color = new Color(255, 255, 255);
			setting_touch.transform.localScale = touchsize;
			setting_tilt.transform.localScale = tiltsize*1.5f;
		}
		
		

		if (controlsize == 0)
		{
			small_mesh.color = new Color(255, 174, 0);
			large_mesh.color = new Color(255, 255, 255);
			setting_small.transform.localScale = smallsize*1.5f;
			setting_large.transform.localScale = largesize;
		}
		if (controlsize == 1)
		{
			large_mesh.color = new Color(255, 174, 0);
			small_mesh.color = new Color(255, 255, 255);
			setting_small.transform.localScale = smallsize;
			setting_large.transform.localScale = largesize*1.5f;
		}

		//music select
		if (backgroundmusic == 1)
		{
			//bkg_music_on
			bkmusic_on_mesh.color = new Color(255, 174, 0);
			// The music, sound fx and graphics options reuse the size buttons' bases: the chosen
			// one is largesize*1.1 and the others smallsize*0.8. With largesize (2,2,2) and
			// smallsize (1,1,1), they show at 2.2 and 0.8.
			bkmusic_off_mesh.color = new Color(255, 255, 255);
			bkmusic_on.transform.localScale = largesize*1.1f;
			bkmusic_off.transform.localScale = smallsize*0.8f;
		}
		if (backgroundmusic == 0)
		{
			//bkg_music_off
			bkmusic_off_mesh.color = new Color(255, 174, 0);
			bkmusic_on_mesh.color = new Color(255, 255, 255);
			bkmusic_off.transform.localScale = largesize*1.1f;
			bkmusic_on.transform.localScale = smallsize*0.8f;
		}

		//sfx select
		if (soundfx == 1)
		{
			//sound fx on
			soundfx_on_mesh.color = new Color(255, 174, 0);
			soundfx_off_mesh.color = new Color(255, 255, 255);
			soundfx_on.transform.localScale = largesize*1.1f;
			soundfx_off.transform.localScale = smallsize*0.8f;
		}
		if (soundfx == 0)
		{
			//soundfx off
			soundfx_off_mesh.color = new Color(255, 174, 0);
			soundfx_on_mesh.color = new Color(255, 255, 255);
			soundfx_off.transform.localScale = largesize*1.1f;
			soundfx_on.transform.localScale = smallsize*0.8f;
		}

		//graphics select
		if (graphics == 2)
		{
			//highquality
			graphics_high_mesh.color = new Color(255, 174, 0);
			graphics_mid_mesh.color = new Color(255, 255, 255);
			graphics_low_mesh.color = new Color(255, 255, 255);
			graphics_high.transform.localScale = largesize*1.1f;
			graphics_mid.transform.localScale = smallsize*0.8f;
			graphics_low.transform.localScale = smallsize*0.8f;
		}
		if (graphics == 1)
		{
			//mid
			graphics_high_mesh.color = new Color(255, 255, 255);
			graphics_mid_mesh.color = new Color(255, 174, 0);
			graphics_low_mesh.color = new Color(255, 255, 255);
			graphics_high.transform.localScale = smallsize*0.8f;
			graphics_mid.transform.localScale = largesize*1.1f;
			graphics_low.transform.localScale = smallsize*0.8f;
		}
		if (graphics == 0)
		{
			//low quality
			graphics_low_mesh.color = new Color(255, 174, 0);
			graphics_mid_mesh.color = new Color(255, 255, 255);
			graphics_high_mesh.color = new Color(255, 255, 255);
			graphics_low.transform.localScale = largesize*1.1f;
			graphics_mid.transform.localScale = smallsize*0.8f;
			graphics_high.transform.localScale = smallsize*0.8f;
		}

//camera select
if (camera_mode == 0)
		 {
			//cam fixed
			camera_fixed_mesh.color = new Color(255, 174, 0);
			camera_dynamic_mesh.color = new Color(255, 255, 255);
			 // The camera pair also borrows the size bases: the chosen mode is smallsize*1.5 and
			 // the other is largesize.
			 camera_fixed.transform.localScale = smallsize*1.5f;
			camera_dynamic.transform.localScale = largesize;
		 }
		 if (camera_mode == 1)
		{
			 //cam dynamic
			camera_dynamic_mesh.color = new Color(255, 174, 0);
			camera_fixed_mesh.color = new Color(255, 255, 255);
			camera_dynamic.transform.localScale = smallsize*1.5f;
			camera_fixed.transform.localScale = largesize;
		}
		}


}
