/*
 * Launches the bike with a forward impulse 0.05 seconds after it enters the ramp's trigger.
 */
using UnityEngine;
using System.Collections;

public class jump_ramp : MonoBehaviour {
	public float jump_force = 50000.0f;
	
	public bool jumponce = true;
	IEnumerator OnTriggerEnter(Collider col) {
		
		GameObject jumper = col.transform.parent.FindChild("body").gameObject;
		yield return new WaitForSeconds(0.05f);
		// The wheels and body each enter the trigger; the flag lets one launch through until
		// againjump re-arms it 0.5 seconds later.
		if(jumponce){
			animation.Play();
			jumper.rigidbody.AddForce(transform.forward * jump_force,ForceMode.Impulse);
			jumponce = false;
			
			Invoke("againjump",0.5f);
		}
		
		Debug.Log(jumper.name);
		
	}
	void againjump(){
		jumponce = true;
	}
}
