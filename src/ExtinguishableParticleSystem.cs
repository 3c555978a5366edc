/*
 * Stops emission on every child particle system found at Start once Extinguish is called.
 */
using UnityEngine;

public class ExtinguishableParticleSystem : MonoBehaviour 
{
	public float multiplier = 1f;

	private ParticleSystem[]	systems;
	
	void Start () 
	{
		systems = GetComponentsInChildren<ParticleSystem>();
	}
	
	public void Extinguish ()
	{
		foreach (ParticleSystem s in systems)
		{
			s.enableEmission = false;
		}
	}
}
