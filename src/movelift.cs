/*
 * Moves the lift from its start to distance units along direction once a bike part touches it. It
 * snaps the lift back to the start whenever the checkpoint reset flag is raised.
 */
using UnityEngine;

public class movelift : MonoBehaviour {
	
	public Vector3 direction;
	public float distance;
	
	public float speed;
	private float smoothlerp=0.0f;
	
	private Vector3 initpos;
	private Vector3 targetpos;
	private bool movethelift=false;
	
	private checkpoint_button_script cbs;
	
	void Awake()
	{
		cbs = GameObject.Find("checkpoint").GetComponent<checkpoint_button_script>();
	}
	
	// Use this for initialization
	void Start () {
		initpos = transform.position;
		
		targetpos = transform.position+ (direction*distance);
	}
	
	void FixedUpdate()
	{
		if(movethelift){
			
			movecage();
		}
		if(cbs.reset_rigidbodies_on_button_press)
		{
			smoothlerp = 0.0f;
			transform.position = initpos;
			movethelift =false;	
		}
		
	}
	
	void OnTriggerEnter(Collider col)
	{	
		string colname = col.gameObject.name;
		
		if(colname == "body" || colname=="front_wheel" || colname == "rear_wheel"){
		    
			movethelift = true;
		}
	}
	
	void movecage()
	{
		
		
		if(smoothlerp <=1){	
			// Progress grows by speed/distance per second, so speed 2 over distance 10 takes 5
			// seconds; Lerp clamps values past 1 to the target.
			smoothlerp += Time.deltaTime * speed/distance;
		}
	
		transform.position = Vector3.Lerp(initpos, targetpos,smoothlerp); 
	}
}
