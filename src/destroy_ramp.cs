/*
 * Hides the ramp's mesh and collider once anything leaves its trigger, and shows them again while
 * the checkpoint button's reset flag is raised, which lasts 0.2 seconds after a respawn.
 */
using UnityEngine;

public class destroy_ramp : MonoBehaviour {
	
	MeshRenderer mesh;
	private checkpoint_button_script cbs;
	// Use this for initialization
	void Awake () {
		
		mesh  = gameObject.GetComponent<MeshRenderer>();
		cbs = GameObject.Find("checkpoint").GetComponent<checkpoint_button_script>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(cbs.reset_rigidbodies_on_button_press==true){
			
		mesh.enabled=true;
		collider.enabled=true;
		}
		
	}
	
	void OnTriggerExit()
	{
		mesh.enabled=false;
		collider.enabled =false;
		
	}
}
