/*
 * Plays a random metal clip and starts sparks when hitting anything tagged prop; any collision,
 * prop or not, schedules stopspark to end sparks half a second later.
 */
using UnityEngine;

public class bike_hit_sound : MonoBehaviour {

	public AudioClip[] metal;			// audio clips
	
	public GameObject metalspark;		// particle effect
	ParticleEmitter sparkemitter;			// stop emitter property
	
	void Awake (){
		sparkemitter = metalspark.GetComponent<ParticleEmitter>();
	}
	
	void OnCollisionEnter(Collision hit) {
		if(hit.gameObject.tag == "prop") {
			Debug.Log("metal hit with " + hit.gameObject.name);
			// play clip
			audio.PlayOneShot(metal[Random.Range (0, metal.Length)], Random.Range (1, 5) * 0.1f);
			sparkemitter.emit = true;
		}
		Invoke ("stopspark", 0.5f);
	}
	// stop particle effect
	void stopspark() {
		sparkemitter.emit = false;
	}
}
