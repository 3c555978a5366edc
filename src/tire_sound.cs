/*
 * Plays a random screech clip when the grounded bike loses speed sharply.
 */
using UnityEngine;

public class tire_sound : MonoBehaviour {

	float acc;
	float oldvel;
	public GameObject bike;
	bool isgrounded;
	public AudioClip[] tirescreech_sound;

	void Update () {
		// The change in speed since the last frame, per second.
		acc = (bike.rigidbody.velocity.magnitude - oldvel)/Time.deltaTime;
		oldvel = bike.rigidbody.velocity.magnitude;
		// oldvel already holds this frame's speed. A screech needs a drop of 15 to 20 units per
		// second per second while the bike is going faster than 8.
		if(isgrounded&&acc < -15 && acc > -20 && oldvel > 8)
		{
			playtirescreech();
		}
	}

	void OnCollisionEnter()
	{
		isgrounded = true;
	}

	void OnCollisionExit()
	{
		isgrounded = false;
	}

	void playtirescreech()
	{
		// Volume scales with braking: an acc of -18 gives 0.06.
		audio.PlayOneShot(tirescreech_sound[Random.Range(0,tirescreech_sound.Length)],acc/-300);
	}

}
