/*
 * Drives one level button on the level-select screen, whose name carries its level number. Awake
 * hides the five star icons. Start reads the level's saved played flag, and if the level was
 * played, shows its saved time and that many stars. It then decides from the previous level's
 * record whether to show a lock icon and hide the time.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class show_level_stats : MonoBehaviour {
	
	public GameObject leveltime;
	public GameObject[] stars;
	TextMesh time_mesh;
	public int islevelplayed;
	public int ispreviouslevelplayed;
	public float timetoshow;
	public int starscollected;
	public int prev_starscollected;
	public bool is_level_unlocked;
	Sprite lockicon;
	SpriteRenderer lockediconsprite;
	void Awake () {
		time_mesh = leveltime.GetComponent<TextMesh>();
		// Assumes stars holds at least five entries.
		for (int x = 0; x<5; x++)
		{
			stars[x].SetActive(false);
		}
		lockicon = transform.parent.parent.GetComponent<select_level>().lock_icon;
		lockediconsprite = gameObject.GetComponent<SpriteRenderer>();
	}

	void Start()
	{
		islevelplayed = PlayerPrefs.GetInt(gameObject.name+" :is_played",0);
		if (islevelplayed == 1)
		{
			showtime();
			showstars();
		}
		showlevellocked();
		showlockedicon();
	}

	void showtime()
	{
			timetoshow = PlayerPrefs.GetFloat(gameObject.name+" :time_taken");
		// Example: 125.5 seconds gives minutes 2, seconds 5 and centiseconds 50, shown as
		// "2:05:50".
		int minutes = Mathf.FloorToInt(timetoshow / 60F);
		int seconds = Mathf.FloorToInt(timetoshow - minutes * 60);
		int centiSeconds = (int)((timetoshow - (int)timetoshow) * 100F);
		
		time_mesh.text = string.Format("{0:0}:{1:00}:{2:00}", minutes, seconds, centiSeconds);
	}
	
	void showstars()
	{
		starscollected =  PlayerPrefs.GetInt(gameObject.name + " :stars_collected",0);
		// The saved star count must not exceed the length of stars.
		for (int x = 0; x<starscollected; x++)
		{
			stars[x].SetActive(true);
		}
		
	}
	
	void showlevellocked()
	{
		// The digits of the object's name, minus one, give the previous level: "level4" yields 3
		// and the key prefix "level3". The name must contain digits or int.Parse throws.
		int objectlevelnumber = int.Parse(Regex.Replace(gameObject.name, @"[^0-9]", string.Empty ))-1;
		string prevlevel = "level"+objectlevelnumber;
		ispreviouslevelplayed = PlayerPrefs.GetInt(prevlevel+" :is_played",0);
		prev_starscollected =  PlayerPrefs.GetInt(prevlevel + " :stars_collected",0);
		// Level 1 is unlocked by name; any other level needs its previous level played with at
		// least three stars.
		if(gameObject.name =="level1") { is_level_unlocked =  true;} 
		if (objectlevelnumber>0)
		{

			if(ispreviouslevelplayed == 1 && prev_starscollected >=3)
			{is_level_unlocked = true;}
			else if (ispreviouslevelplayed == 0 || prev_starscollected < 3)
			{is_level_unlocked = false;}
			
		}
	}

	void showlockedicon()
	{
		if(is_level_unlocked!= true )
		{
			lockediconsprite.sprite = lockicon;
			leveltime.SetActive(false);
		}
	}

}
