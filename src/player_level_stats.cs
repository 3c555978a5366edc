/*
 * Keeps a running result time for the level. When level_end raises its savestats flag, it writes
 * the level's star count, best time and played marker to PlayerPrefs under keys prefixed with the
 * scene name, then clears the flag so the save runs once.
 */
using UnityEngine;

public class player_level_stats : MonoBehaviour 
{
	public int no_of_respawns=-1;
	public int stars_grabbed;
	public float time_taken;
	public int time_penelty=5;
	
	public float result_time_taken;
	
	public bool best_time=false;
	
	level_end le;
	
	public int islevelplayed;
	
	public int old_stars_grabbed;
	public float old_time_taken;
	
	void Awake()
	{
		le= GameObject.Find("level_end").GetComponent<level_end>();
	}
	
	void Start()
	{
		islevelplayed= PlayerPrefs.GetInt(Application.loadedLevelName + " :is_played", 0);
		old_stars_grabbed= PlayerPrefs.GetInt(Application.loadedLevelName + " :stars_collected", 0);
		old_time_taken= PlayerPrefs.GetFloat(Application.loadedLevelName + " :time_taken", 0);
	}
	
	void Update()
	{
		// Each respawn adds the penalty: 42.5 seconds with 2 respawns and the default penalty of 5
		// gives 52.5.
		result_time_taken= time_taken + (no_of_respawns*time_penelty);
		
		if(le.savestats)
		{
			Debug.Log("dsgdsfsd");
			starscollected();
			// The old values compared against are those read in Start, so these writes do not
			// affect each other's choices.
			minimumtime();
			isplayedbefore();
			
			PlayerPrefs.Save();
			
			le.savestats=false;
		}
	}
	
	void starscollected()
	{
		if(stars_grabbed>=old_stars_grabbed)
		{
			PlayerPrefs.SetInt(Application.loadedLevelName + " :stars_collected", stars_grabbed);
		}
	}
	
	void isplayedbefore()
	{
		PlayerPrefs.SetInt(Application.loadedLevelName + " :is_played", 1);
	}
	
	void minimumtime()
	{
		if(islevelplayed==0)
		{
			PlayerPrefs.SetFloat(Application.loadedLevelName + " :time_taken", result_time_taken);
			best_time= true;
		}
		
		// On later runs a time replaces the stored one only when it is equal or lower, for example
		// 48 beating a stored 50.
		if(islevelplayed>0 && result_time_taken<=old_time_taken)
		{
			PlayerPrefs.SetFloat(Application.loadedLevelName + " :time_taken", result_time_taken);
			best_time= true;
		}
	}
}
