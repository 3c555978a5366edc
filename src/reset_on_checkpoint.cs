/*
 * Records this rigidbody's starting position, rotation and kinematic setting. While the checkpoint
 * reset flag is raised, it puts the body back there with its motion cleared.
 */
using UnityEngine;

public class reset_on_checkpoint : MonoBehaviour 
{
	public Vector3 initpos;
	public Quaternion initrot;
	checkpoint_button_script cbs;
	
	public bool iskinemetic;
	
	
	void Awake()
	{
		cbs= GameObject.Find("checkpoint").GetComponent<checkpoint_button_script>();
	}
	
	void Start()
	{
		initpos= transform.position;
		initrot= transform.rotation;
		// Saving the kinematic setting lets a reset undo any change to it made during play.
		iskinemetic= rigidbody.isKinematic;
	}
	
	void Update()
	{
		if(cbs.reset_rigidbodies_on_button_press)
		{
			// A body that has moved or rotated is put back.
			if(transform.position != initpos || transform.rotation!= initrot)
			{
				   transform.position= initpos;
				   transform.rotation= initrot;
				   // Velocities are zeroed so the body does not carry its old motion on from the
				   // restored pose.
				   rigidbody.velocity= Vector3.zero;
				   rigidbody.angularVelocity= Vector3.zero;
				   rigidbody.isKinematic= iskinemetic;
			}
		}
	}
}
