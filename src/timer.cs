/*
 * Shows and measures the level's elapsed time. The count runs while level_begin.islevelbegin is
 * set and stops when level_end.islevelend clears that flag. The value is copied into
 * player_level_stats each frame. When the checkpoint button is pressed, the time stored by the
 * latest crossed checkpoint is taken off.
 */
using UnityEngine;

public class timer : MonoBehaviour {
	
	GameObject begin_round; GameObject end_round; GameObject checkpoint1_gameobject;
	GameObject checkpoint2_gameobject;
	GameObject level_stats;
	TextMesh timemesh;
	level_begin lb;
	level_end le;
	checkpoint1 cp1;checkpoint2 cp2;
	public GameObject cp_button; checkpoint_button_script cbt;
	player_level_stats pls;
	public float starttimer;
		
	void Awake () {
		begin_round =GameObject.FindGameObjectWithTag("level_start");
		end_round =GameObject.FindGameObjectWithTag("level_end");
		checkpoint1_gameobject =GameObject.FindGameObjectWithTag("checkpoint1");
		checkpoint2_gameobject =GameObject.FindGameObjectWithTag("checkpoint2");
		level_stats =GameObject.FindGameObjectWithTag("stats");
		timemesh = GetComponent<TextMesh>();
		lb = begin_round.GetComponent<level_begin>();
		le = end_round.GetComponent<level_end>();
		cp1 = checkpoint1_gameobject.GetComponent<checkpoint1>();
		cp2 = checkpoint2_gameobject.GetComponent<checkpoint2>();
		cbt = cp_button.GetComponent<checkpoint_button_script>();
		pls = level_stats.GetComponent<player_level_stats>();
		}
void Start()
	{
		// Places the text near the top-left of the grandparent's camera view, 10 units in front of
		// it.
		transform.position = transform.parent.parent.camera.ViewportToWorldPoint(new Vector3(0.025f, 0.95f, 10));
	}

	void Update ()
	{
		// Example: 83.25 seconds shows as "1:23:250".
		int minutes = Mathf.FloorToInt(starttimer / 60F);
		int seconds = Mathf.FloorToInt(starttimer - minutes * 60);
		int milliSeconds = (int)((starttimer - (int)starttimer) * 1000F);
		
		timemesh.text = string.Format("{0:0}:{1:00}:{2:000}", minutes, seconds, milliSeconds);
		// The text and time_taken are written before this frame's delta is added, so they trail
		// the counter by one frame.
		pls.time_taken = starttimer;
		
		if(lb.islevelbegin ) { starttimer = starttimer + Time.deltaTime;}
		if(le.islevelend) { lb.islevelbegin = false;}

		if(cbt.button_pressed)
		{
			// Checkpoint 2 wins once crossed. The used checkpoint value is zeroed, so a repeat
			// press subtracts nothing more.
			if(cp1.checkpointcrossed && !cp2.checkpointcrossed)
				{starttimer = starttimer - cp1.ck1timestart; cp1.ck1timestart = 0; Debug.Log ("ckp 1 time");}
			else if(cp2.checkpointcrossed)
				{starttimer = starttimer - cp2.ck2timestart; cp2.ck2timestart = 0; Debug.Log ("ckp 2 time");}
		cbt.button_pressed = false;
		}
	}
}
