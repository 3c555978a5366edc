/*
 * Sets the menu music's volume fully on or off from the saved music setting, which defaults to 1
 * (on); any other value leaves the volume unchanged.
 */
using UnityEngine;

public class mainmenumusic_on_awake : MonoBehaviour {
	
	//load user saved settings
	private int musicsound_on_awake;
	private AudioSource bkmusic;
	
	// Use this for initialization
	void Start () {
		
		musicsound_on_awake = PlayerPrefs.GetInt("background_music",1);
		bkmusic = gameObject.GetComponent<AudioSource>();
		
		if(musicsound_on_awake==1){
			bkmusic.volume = 1;
		}
		if(musicsound_on_awake == 0){
			bkmusic.volume = 0; 	
		}
		
		
	}

}
