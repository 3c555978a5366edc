/*
 * Plays one random jump clip at a random volume of 0.1 to 0.5 for each jump-sound request, then
 * clears the flag.
 */
using UnityEngine;

public class jump_sound : MonoBehaviour {
	public AudioClip[] jump;
	
	public GameObject player;
	private bike_engine_touch bet;
	
	void Awake(){
		bet = player.GetComponent<bike_engine_touch>();
	}
	
	// Update is called once per frame
	void Update () {
		if(bet.makejumpsound){
			audio.PlayOneShot(jump[Random.Range(0,jump.Length)],Random.Range(0.1f, 0.5f));
			
			bet.makejumpsound = false;
		}
	}
}
