using UnityEngine;

/// <summary>
/// First checkpoint: when the rider enters, it moves the respawn point, marks its lines and starts
/// its own timer.
/// </summary>
public class checkpoint1 : MonoBehaviour {

	public bool checkpointcrossed;									// if the checkpoint crossed
	
	GameObject dirtbike_clone;										// instantiate reference game object of dirtbike 
	instantiate_bike inst_bike;										// instantiate script to reference spawnposition
	
	public GameObject[] linerender_gameobject;						// linerenderer to show which buzzer is not crossed
	LineRenderer line1, line2, line3;								// line renderers
	
	public AudioClip buzzer;										// audioclip
	
	public float ck_reach_time;										// checkpoint reached by times
	public float ck1timestart;										// individual timer of checkpoint1
	
	/// <summary>
	/// Components above 1 are treated as 1.
	/// </summary>
	Color green = new Color(0, 255, 0);								// crossed line color
	
	void Awake() {
		dirtbike_clone = GameObject.FindGameObjectWithTag("spawn");
		inst_bike = dirtbike_clone.GetComponent<instantiate_bike>();
		line1 = linerender_gameobject[0].GetComponent<LineRenderer>();
		line2 = linerender_gameobject[1].GetComponent<LineRenderer>();
		line3 = linerender_gameobject[2].GetComponent<LineRenderer>();
	}
	
	void Update () {
		if(checkpointcrossed) {							// start counting
			ck1timestart += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Re-entering resets nothing but plays the buzzer again and keeps the timer running.
	/// </summary>
	void OnTriggerEnter(Collider player) {				// on trigger enter
		if(player.gameObject.tag == "rider") {
			Debug.Log("checkpoint reached");
			checkpointcrossed = true;
			// Respawn is placed 5 units back along X from the checkpoint so the bike does not
			// restart inside the trigger.
			inst_bike.spawnposition =  transform.position + new Vector3(-5, 0, 0);		// set spawn position
			line1.SetColors(green, green);												// set line render color
			line2.SetColors(green, green);												// set line render color
			line3.SetColors(green, green);												// set line render color
			audio.PlayOneShot(buzzer, 1f);												// play buzzer
		}
	}
}
