/*
 * Plays one randomly picked extinguish clip when the object starts.
 */
using UnityEngine;

public class SmokeParticles : MonoBehaviour 
{
	public AudioClip[]	extinguishSounds;
	
	void Start () 
	{
		audio.clip = extinguishSounds[Random.Range(0, extinguishSounds.Length)];
		audio.Play();
	}
}
