using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplosionPhysicsForce : MonoBehaviour 
{
	public float	explosionForce = 4.0f;			// Force being applied on objects
	
	IEnumerator Start () 
	{
		// wait one frame because some explosions instantiate debris which should then
		// be pushed by physics force
		yield return null;
		
		// Needs a ParticleSystemMultiplier on the same object.
		float multiplier = GetComponent<ParticleSystemMultiplier>().multiplier;
		// The radius scales linearly: 10 units at multiplier 1, 20 at 2.
		float r = 10 * multiplier;
		
		var cols = Physics.OverlapSphere 
							(transform.position, r);
		// Each rigidbody is pushed once, even if several of its colliders overlap.
		List<Rigidbody> rigidbodies = new List<Rigidbody>();
		
		foreach (Collider col in cols)
		{
			if (col.attachedRigidbody != null && 
				!rigidbodies.Contains(col.attachedRigidbody))
			{
				rigidbodies.Add(col.attachedRigidbody);
			}
		}
		
		foreach (Rigidbody rb in rigidbodies)
		{
			rb.AddExplosionForce
				(explosionForce * multiplier, transform.position, 
				 r, 1.0f * multiplier, ForceMode.Impulse);
		}
	}
}
