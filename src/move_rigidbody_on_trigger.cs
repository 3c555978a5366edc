/*
 * Hands actor over to physics when anything enters this trigger; it is never made kinematic again
 * here.
 */
using UnityEngine;

public class move_rigidbody_on_trigger : MonoBehaviour {
	public GameObject actor;
	
	
	void OnTriggerEnter(Collider col){

		actor.rigidbody.isKinematic = false;
	}
}
