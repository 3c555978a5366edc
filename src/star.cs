/*
 * A collectible star: on any trigger entry it bursts particles, adds one to the level's star
 * count, plays its sound and removes itself half a second later.
 */
using UnityEngine;

public class star : MonoBehaviour {

	GameObject level_stats;
	public GameObject burst;
	ParticleSystem ps;
	player_level_stats pls;
	public bool isgrabed;
	AudioSource coinsound;
	void Awake () {
		level_stats = GameObject.FindGameObjectWithTag("stats");
		pls = level_stats.GetComponent<player_level_stats>();
		ps = burst.GetComponent<ParticleSystem>();
		coinsound = GetComponent<AudioSource>();
	}
	
	void OnTriggerEnter() {
		//particle burst
		ps.Emit(2);
		// isgrabed stops a repeat trigger before destruction from counting the star twice.
		if(!isgrabed)
		{pls.stars_grabbed ++;isgrabed = true;}
		if(!audio.isPlaying){
			coinsound.Play();
		}
		Destroy(gameObject,0.5f);

		}

}
