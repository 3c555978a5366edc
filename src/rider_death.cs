/*
 * Handles the rider's fatal head hit: any collision with an object not named in nocollision calls
 * kill. kill plays a random pain sound, lets the limb and spine joints break, frees the bike's
 * rigidbody constraints and points the main camera's camera_focus at the right hand. kill is
 * public and sets iamdead and crowdmakesound for other components to read; nothing here resets
 * them.
 */
using UnityEngine;

public class rider_death : MonoBehaviour 
{
	public GameObject lefthand;
	public GameObject righthand;
	public GameObject leftfoot;
	public GameObject rightfoot;
	public GameObject middlespine;
	
	public GameObject bike_chasis;
	public GameObject bike;
	
	public AudioClip[] ouch;
	
	public GameObject[] nocollision;
	
	public bool crowdmakesound;
	
	public bool iamdead;
	
	public GameObject rearwheel;
	public GameObject frontwheel;

	SpringJoint[] springjoint;
	
	public bool iscorrecthit= true;
	
	Component[] bike_rigidbodies;
	Component[] driver_rigidbodies;
	
	camera_focus cf;
	
	void Awake()
	{
		// breakjoints indexes three entries, so middlespine needs at least three SpringJoints.
		springjoint= middlespine.GetComponents<SpringJoint>();
		cf= Camera.main.GetComponent<camera_focus>();
	}
	
	void Update()
	{
		iscorrecthit=true;
	}
	
	void OnCollisionEnter(Collision headhit)
	{
		Debug.Log("I hit my head with " + headhit.gameObject.name);
		
		// Each hit is judged on its own, so a filtered one does not spare a real one in the same frame.
		iscorrecthit= true;
		for(int i=0; i<nocollision.Length; i++)
		{
			// Filtering is by name, so any object sharing a listed object's name is ignored as
			// well.
			if(headhit.gameObject.name==nocollision[i].name)
			{
				iscorrecthit= false;
			}
		}
		
		if(iscorrecthit)
		{
			kill();
		}
	}
	
	public void kill()
	{
		painsound();
		breakjoints();
		removeconstraints();
		
		crowdmakesound=true;
		
		cf.FocusTarget= righthand.transform;
		cf.target= righthand;
		
		iamdead=true;
	}
	
	void breakjoints()
	{
		// Wheel hinges get a break force of 75, so only a hard enough impact detaches them, while
		// a break force of 0 lets the hand, foot and spine joints break under the slightest load.
		rearwheel.hingeJoint.breakForce= 75;
		frontwheel.hingeJoint.breakForce= 75;
		
		lefthand.hingeJoint.breakForce= 0;
		righthand.hingeJoint.breakForce= 0;
		leftfoot.hingeJoint.breakForce= 0;
		rightfoot.hingeJoint.breakForce= 0;
		
		springjoint[0].breakForce= 0;
		springjoint[1].breakForce= 0;
		springjoint[2].breakForce= 0;
		
	}
	
	void removeconstraints()
	{
		bike_rigidbodies= bike.gameObject.GetComponentsInChildren<Rigidbody>();
		
		foreach(Rigidbody rb in bike_rigidbodies)
		{
			rb.constraints= RigidbodyConstraints.None; 
		}
	}
	
	void painsound()
	{
		// Returning while a clip plays keeps repeated hits from cutting off the current cry.
		if(audio.isPlaying)
			return;
		
		// Integer Random.Range excludes its upper bound, so any index from 0 to ouch.Length-1 can
		// be picked.
		audio.clip= ouch[Random.Range(0,ouch.Length)];
		audio.Play();
		
	}
}
