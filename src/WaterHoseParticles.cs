/*
 * On each particle collision, pushes the hit rigidbody along the particle's velocity scaled by
 * force and broadcasts Extinguish to the hit object.
 */
using UnityEngine;

public class WaterHoseParticles : MonoBehaviour 
{
	/// <summary>
	/// Static, so it is shared by every hose; it is updated only when more than 0.2 seconds have
	/// passed.
	/// </summary>
	public static float lastSoundTime;
	
	public float force = 1.0f;
	
	ParticleSystem.CollisionEvent[] collisionEvents
		 = new ParticleSystem.CollisionEvent[16];
	
	void OnParticleCollision(GameObject other) 
	{
		int safeLength = particleSystem.safeCollisionEventSize;
		// Grows the buffer so GetCollisionEvents can return every event; it never shrinks.
		if (collisionEvents.Length < safeLength)
			collisionEvents = new ParticleSystem.CollisionEvent[safeLength];
		
		int numCollisionEvents 
			= particleSystem.GetCollisionEvents(other, collisionEvents);
		
		for (int i = 0; i < numCollisionEvents; i++)
		{
			if (Time.time > lastSoundTime + 0.2f)
			{
				lastSoundTime = Time.time;
			}
			Collider collider = collisionEvents[i].collider;
			if (collider.attachedRigidbody != null)
			{
				Vector3 velocity = collisionEvents[i].velocity;
				collider.attachedRigidbody.AddForce
					(velocity * force, ForceMode.Impulse);
			}
			other.BroadcastMessage("Extinguish", SendMessageOptions.DontRequireReceiver);
		}
	}
}
