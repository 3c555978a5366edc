/*
 * Picks one of three engine loops by the rear wheel's z spin, negated so forward rolling reads
 * positive, and scales that loop's pitch with speed; a fourth source plays a one-shot when gas is
 * tapped while nearly stopped.
 */
using UnityEngine;

public class bike_sounds : MonoBehaviour {

	public GameObject rearwheel;
	public AudioSource[] bikeaudio;
	
	public GUITexture gas;
	
	void Awake () {
		bikeaudio = GetComponents<AudioSource>();
		gas = GameObject.Find("gas").guiTexture;
	}
	
	void Update () {
		float engine = -rearwheel.rigidbody.angularVelocity.z;
		if(engine < 20) {
			bikeaudio[0].enabled = true;
			bikeaudio[1].enabled = false;
			bikeaudio[2].enabled = false;
			bikeaudio[0].pitch = Mathf.Clamp(-rearwheel.rigidbody.angularVelocity.z/10, 0.5f, 3f);
		}
		else if(engine > 20 && engine <= 50) {
			bikeaudio[1].enabled = true;
			bikeaudio[0].enabled = false;
			bikeaudio[2].enabled = false;
			bikeaudio[1].pitch = Mathf.Clamp(-rearwheel.rigidbody.angularVelocity.z/30, 1f, 1.5f);
		}
		else if(engine > 50){
			bikeaudio[0].enabled = false;
			bikeaudio[1].enabled = false;
			bikeaudio[2].enabled = true;
			bikeaudio[2].pitch = Mathf.Clamp(-rearwheel.rigidbody.angularVelocity.z/50, 1f, 1.5f);
		}
		
		// tapped gas again
		if(engine < 5) {
			foreach(Touch t in Input.touches) {
				if(t.phase == TouchPhase.Began && gas.HitTest(t.position)) {
						bikeaudio[3].PlayOneShot(bikeaudio[3].clip);
				}
			}
		}
	}
}
