/*
 * Runs a bomb armed through instantiate_bike's bombshow flag: while armed its mesh is shown each
 * frame, and a trigger entry while armed bursts particles, plays the sound, pushes nearby
 * rigidbodies, kills the rider and disarms; the following Update hides the mesh through blastover.
 */
using UnityEngine;

public class bomb_explosion : MonoBehaviour {
	
	GameObject spawnbike;		// reference to instantiate bomb script
	instantiate_bike instb;
	
	public float radius = 5f;
	public float power = 10f;
	
	public GameObject explosion;
	public GameObject shockwave;
	ParticleSystem ex;
	ParticleSystem sh;
	
	GameObject player;			// for killing player on explosions
	rider_death rd;
	
	AudioSource sound;			// explosion sound
	
	bool blastover;				// var for de activating bomb mesh
	
	void Awake() {
		spawnbike = GameObject.FindGameObjectWithTag("spawn");
		ex = explosion.GetComponent<ParticleSystem>();
		sh = shockwave.GetComponent<ParticleSystem>();
		sound = gameObject.GetComponent<AudioSource>();
		instb = spawnbike.GetComponent<instantiate_bike>();
	}
	
	void Update() {
		// The rider is searched for each frame until one tagged rider exists; rd stays unset until
		// then.
		if(player == null) {
			player = GameObject.FindGameObjectWithTag("rider");
			if(player != null) rd = player.GetComponent<rider_death>();
		}
		enablebomb();
		disablebomb();
	}
	
	void OnTriggerEnter() {
		if(instb.bombshow) {
			emitparticle();
			if(!audio.isPlaying) {
				sound.Play();
			}
			applyforce();
			rd.kill();
			blastover = true;
			instb.bombshow = false;
		}
	}
	void disablebomb() {
		if(blastover) {									// wait for explosion to gets over
			transform.FindChild("bomb mesh").gameObject.SetActive(false);
			blastover = false;
		}
	}
	void enablebomb() {
		if(instb.bombshow) {							// show bomb while it is armed
			transform.FindChild("bomb mesh").gameObject.SetActive(true);
		}
	}
	void applyforce() {
		Vector3 explosionpos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionpos, radius);
        foreach (Collider hit in colliders) {
            // Only colliders with a rigidbody can be pushed; the 3.0 upwards modifier makes the
            // blast lift them as well as push them away.
            if (hit && hit.rigidbody)
                hit.rigidbody.AddExplosionForce(power, explosionpos, radius, 3.0F);
        }
	}
	void emitparticle() {
		ex.Emit(300);
		sh.Emit(2);
	}
}
