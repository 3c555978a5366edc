/*
 * At start, scales the size and speed of child particle systems by multiplier and their lifetime
 * more gently, then restarts them.
 */
using UnityEngine;

public class ParticleSystemMultiplier : MonoBehaviour 
{
	public float	multiplier = 1.0f;
	
	void Start () 
	{
		ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
		
		foreach (ParticleSystem system in systems)
		{
			system.startSize *= multiplier;
			system.startSpeed *= multiplier;
			// Halfway to 1: multiplier 3 gives lifetime times 2.
			system.startLifetime *= Mathf.Lerp(multiplier, 1, 0.5f);
			system.Clear();
			system.Play();
		}
	}
}
