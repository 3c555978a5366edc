using UnityEngine;

public class checkpoint_button_script : MonoBehaviour {
	
	private GameObject dirtbike_clone;
	private GameObject checkpoint1_gameobject;
	private GameObject checkpoint2_gameobject;
	
	private checkpoint1 chkpt1;
	private checkpoint2 chkpt2;
	private instantiate_bike inst_bike;
	
	public bool button_pressed;
	
	ontouchdown otd;
	
	private rider_death rd;
	public GameObject guicamera;
	public bool reset_rigidbodies_on_button_press=false;
	
	
	void Awake()
	{
		
		dirtbike_clone= GameObject.FindGameObjectWithTag("spawn");
		checkpoint1_gameobject = GameObject.FindGameObjectWithTag("checkpoint1");
		checkpoint2_gameobject = GameObject.FindGameObjectWithTag("checkpoint2");
		
		chkpt1 = checkpoint1_gameobject.GetComponent<checkpoint1>();
		chkpt2 = checkpoint2_gameobject.GetComponent<checkpoint2>();
		inst_bike = dirtbike_clone.GetComponent<instantiate_bike>();
		
		otd = guicamera.GetComponent<ontouchdown>();
		
	}
	
	// Use this for initialization
	void Start () {
		//just change the anchors so that the checkpoint buttons be in correct posiion in all devices
		transform.position = transform.parent.parent.camera.ViewportToWorldPoint(new Vector3(0.95f, 0.92f,10f));
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// The rider is looked up every frame because each respawn destroys the bike and clones a
		// new one, so a reference cached once would go stale; until a rider exists, rd stays unset.
		GameObject rider = GameObject.FindGameObjectWithTag("rider");
		if(rider != null) rd = rider.GetComponent<rider_death>();
		// Touches are matched by object name, so any other object with this name on the GUI layer
		// would also trigger the button.
		if(otd.touched_object == gameObject.name){
			//if the player has not crossed a checkpoint reload the scene otherwise go the checkpoint
			if(!chkpt1.checkpointcrossed && !chkpt2.checkpointcrossed){
			
				// LoadLevel only takes effect after this frame, so gotocheckpoint still runs next;
				// it does nothing here because neither checkpoint is crossed.
				Application.LoadLevel (Application.loadedLevel);
			}
			gotocheckpoint();
			// Clearing the touched name keeps the same tap from firing again on the next frame.
			otd.touchcomplete(true);
		}
		
		if(chkpt1.checkpointcrossed || chkpt2.checkpointcrossed)
		{
			if(rd.iamdead)
			{
				
				animation.Play("checkpoint active");
				
				
			}
			else
			{
				animation.Play("checkpoint idle");
				
			}	
		}
	}
	
	public void gotocheckpoint()
	{
		if(chkpt1.checkpointcrossed || chkpt2.checkpointcrossed){	
			dirtbike_clone= GameObject.FindGameObjectWithTag("Player");
			Destroy(dirtbike_clone);
		
			inst_bike.clone_bike();
			button_pressed = true;
			reset_rigidbodies_on_button_press = true;
			// Ramps and lifts reset themselves for as long as this flag stays true, which is about
			// 0.2 seconds of frames.
			Invoke("resetcomplete",0.2f);
		}

	}
	
	void resetcomplete()
	{
		reset_rigidbodies_on_button_press = false;
	}
}
