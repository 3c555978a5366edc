using UnityEngine;

public class crowd_reaction : MonoBehaviour {
	
	public AudioClip[] crowd_sound;
	
	public GameObject rider;
	private rider_death rd;
	
	private bool playonce=true;
	// Use this for initialization
	void Awake () {
		rd = rider.GetComponent<rider_death>();
		
		
	}
	
	// Update is called once per frame
	void Update () {
		// playonce means the crowd cheers at most once for this instance's lifetime.
		if(rd.crowdmakesound && playonce){
			
			// Random.Range with int arguments excludes the upper bound, so every index is valid;
			// an empty array would throw here.
			audio.PlayOneShot(crowd_sound[Random.Range(0,crowd_sound.Length) ],0.5f);
			playonce=false;
		}
	}
}
