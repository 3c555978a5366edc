/*
 * Drives the level select screen. A touch that begins on a level tile below this object plays the
 * tile's animation and then either loads the level or shows the locked-level popup, while the page
 * arrows switch between two pages by playing one animation forwards or backwards. Touch targets
 * come by name from the ontouchdown component on the main camera. The first launch of level1,
 * judged by its saved played flag, asks for a control scheme instead of loading.
 */
using UnityEngine;

public class select_level : MonoBehaviour 
{

	ontouchdown otd;
	
	public string touchedlevelname;
	
	public GameObject buffer;
	
	public AudioClip click;
	
	
	public GameObject nextpagearrow;
	public GameObject previospagearrow;
	
	public GameObject loadingscreen;
	
	
	bool page1;
	
	public GameObject _popup;
	popup pop;
	
	public Sprite lock_icon;
	
	public int first_time_game_play;
	
	
	public GameObject ask_control_type;
	
	void Awake()
	{
		otd= Camera.main.GetComponent<ontouchdown>();
		pop= _popup.GetComponent<popup>();
	}
	
	void Start()
	{
		previospagearrow.SetActive(false);
		loadingscreen.SetActive(false);
		
		page1= true;
		// Reads the played flag that player_level_stats writes under the scene name, so it stays 0
		// until level1's stats have been saved once.
		first_time_game_play= PlayerPrefs.GetInt("level1 :is_played", 0);
	}
	
	void Update()
	{
		selectlevel();
		nextpage();
	}
	
	
	void selectlevel()
	{
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase==TouchPhase.Began)
			{	
				touchedlevelname= otd.touched_object;
				// Finds the tile by the touched object's name; a touch on nothing or on what is not a
				// level tile (such as a page arrow) is left to nextpage.
				Transform tile= FindTransform(transform, touchedlevelname);
				if(tile==null || tile.GetComponent<show_level_stats>()==null)
					continue;
				buffer= tile.gameObject;
				buffer.animation.Play();
				audio.PlayOneShot(click);
				
				
				// Both branches wait the tile's clip length so its press animation finishes before
				// the level loads or the popup appears.
				if(buffer.GetComponent<show_level_stats>().is_level_unlocked)
					Invoke("launchlevel",  buffer.animation.clip.length);
				
				if(buffer.GetComponent<show_level_stats>().is_level_unlocked== false)
				{
					// The tile name is handed to the popup before it is activated, so its OnEnable
					// can build the message from it.
					pop.level_no= touchedlevelname;
					Invoke("showpopup",  buffer.animation.clip.length);
				}
					
				otd.touchcomplete(true);
			}
		}
	}
	
	
	void launchlevel()
	{
			if(touchedlevelname=="level1" && first_time_game_play==0)
			{
				animation.Play("levelmoveup");
				Invoke("show_control_type", 0.5f);
			}
			else
			{
				loading();
				// Loads the scene named after the touched tile, so each tile's object name must
				// equal a scene name.
				Application.LoadLevel(touchedlevelname);
			}
	}
	
	void show_control_type()
	{
		
		gameObject.SetActive(false);
		ask_control_type.SetActive(true);
	}
	
	
	void showpopup()
	{
		_popup.SetActive(true);
		_popup.animation.Play("popup flyin");
	}
	
	
	void loading()
	{
		loadingscreen.SetActive(true);
		loadingscreen.guiTexture.pixelInset= new Rect(0,0,Screen.width, Screen.height);
	}
	
	void nextpage()
	{
		if(otd.touched_object==nextpagearrow.name)
		{
			
			animation["nextpage"].normalizedTime= 0; 
			animation["nextpage"].speed = 1;
			animation.Play("nextpage");
			
			audio.PlayOneShot(click);
			page1=false;
			otd.touchcomplete(true);
		}
		
		if(otd.touched_object==previospagearrow.name)
		{
			
			// The previous arrow plays the same clip from its end at speed -1, so both pages share
			// one animation.
			animation["nextpage"].normalizedTime= 1; 
			animation["nextpage"].speed = -1;
			animation.Play("nextpage");
			
			audio.PlayOneShot(click);
			page1=true;
			otd.touchcomplete(true);
		}
		
		// The arrows are set every frame from page1, so only the arrow leading away from the
		// current page is shown.
		if(page1==false)
		{
			previospagearrow.SetActive(true);
			nextpagearrow.SetActive(false);
		}
		
		if(page1)
		{
			previospagearrow.SetActive(false);
			nextpagearrow.SetActive(true);
		}
		
	}
	
	/// <summary>
	/// A depth-first search that returns the first object under parent, parent included, whose name
	/// matches, or null when none does.
	/// </summary>
	static Transform FindTransform( Transform parent, string name )
     {   
         if( parent.name.Equals( name ) ) {
             return parent;
         }
         
         foreach( Transform child in parent ) {
             Transform result = FindTransform( child, name );
             if( result != null )
                 return result;
         }
         
         return null;
     }
}
