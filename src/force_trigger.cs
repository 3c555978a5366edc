/*
 * Pushes the bike along this object's up axis on every physics step in which a collider stays
 * inside the trigger.
 */
using UnityEngine;

public class force_trigger : MonoBehaviour {
	public float force;
	public GameObject bike;
	
	void Awake()
	{
		bike  = GameObject.FindGameObjectWithTag("bike");
	}
	
	
	/// <summary>
	/// The bike is looked up again on entry because a respawn replaces it.
	/// </summary>
	void OnTriggerEnter(){
		bike  = GameObject.FindGameObjectWithTag("bike");	
	}
	
	void OnTriggerStay(Collider col){
		
		bike.rigidbody.AddForce(force * transform.up);
		
	}
}
