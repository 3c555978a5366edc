/*
 * Slides the ramp through its rigidbody once anything enters its trigger, easing its velocity from
 * zero up to speed over the first second.
 */
using UnityEngine;

public class moveramp : MonoBehaviour {
	public Vector3 speed;
	public Vector3 distance;
	
	private Vector3 targetpos;
	
	public bool movetheramp = false;
	private float timelerpa = 0.0f;
	private Vector3 movement;
	// Use this for initialization
	void Start () {
		
		targetpos = transform.position+distance;
		
	}
	
	void FixedUpdate()
	{
		if(movetheramp){
			
			// Movement continues while the target's distance from the world origin is at least the
			// ramp's own distance from it.
			if(Vector3.Magnitude(targetpos)-transform.position.magnitude >=0)
			{
				timelerpa += Time.deltaTime;
				Vector3 SmoothSpeed = Vector3.Lerp(Vector3.zero,speed, timelerpa);
				movement = transform.position + SmoothSpeed * Time.deltaTime;
				rigidbody.MovePosition(movement);	
			}
		}
		
	}
	
	void OnTriggerEnter()
	{
		movetheramp = true;	
	}
}
