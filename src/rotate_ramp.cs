/*
 * Turns this rigidbody at a steady rate of eulerAngleVelocity degrees per second, 100 about z by
 * default, through MoveRotation on each physics step.
 */
using UnityEngine;

public class rotate_ramp : MonoBehaviour 
{	
	
	public Vector3 eulerAngleVelocity= new Vector3(0,0,100);
	
	void FixedUpdate()
	{
        // Inside FixedUpdate, deltaTime is the fixed step, so at 0.02 seconds each step turns 2
        // degrees.
        Quaternion deltaRotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime);
       
	   rigidbody.MoveRotation(rigidbody.rotation * deltaRotation);
    }	
}
