/*
 * Plays the actor's default animation once, after an optional delay, when something enters this
 * trigger. While the checkpoint reset flag is set, it rewinds the animation quickly to the start
 * and re-arms the trigger.
 */
using UnityEngine;
using System.Collections;

public class play_anmimation_on_trigger : MonoBehaviour 
{
	public GameObject actor;
	public float time=0;
	
	checkpoint_button_script cbs;
	
	bool playonce;
	
	void Awake()
	{
		cbs= GameObject.Find("checkpoint").GetComponent<checkpoint_button_script>();
	}
	
	void Update()
	{
		if(cbs.reset_rigidbodies_on_button_press)
		{
			// Starting at the end with speed -100 plays the clip backwards at a hundred times
			// normal speed, snapping the actor back to its first frame.
			actor.animation[actor.animation.clip.name].normalizedTime = 1;
			actor.animation[actor.animation.clip.name].speed = -100;
			actor.animation.Play();
			
			playonce=false;
		}
	}
	
	IEnumerator OnTriggerEnter() 
	{
			yield return new WaitForSeconds(time);
			
			// The flag is checked after the wait, so each entry during the delay waits, but only
			// the first to finish plays the clip.
			if(!playonce)
			{	
				actor.animation[actor.animation.clip.name].speed = 1;
				actor.animation.Play();
			}
			
			playonce=true;
	}
}
