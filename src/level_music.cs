/*
 * Applies the saved music and sound-effect switches at level start; each defaults to 1, which
 * means on.
 */
using UnityEngine;

public class level_music : MonoBehaviour {
	
	private AudioSource music;
	public int play_music;
	public int play_sound_fx;
	
	void Awake()
	{
		music = gameObject.GetComponent<AudioSource>();
		

	}
	
	void Start () {	
		play_music = PlayerPrefs.GetInt("background_music",1);
		play_sound_fx = PlayerPrefs.GetInt("sound_fx",1);
		
		if(play_music==1){
			// Ignoring the listener volume keeps the music audible when sound effects are off and
			// the global volume is 0.
			music.ignoreListenerVolume = true;
			music.enabled = true;
			music.Play();
		}
		if(play_music==0){
			music.enabled = false;
		}
		
		if(play_sound_fx ==1){

			AudioListener.volume = 1;	
		}
		if(play_sound_fx ==0){
			AudioListener.volume = 0;	
		}
		
	}
	
}
