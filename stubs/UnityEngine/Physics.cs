// Stand-in for the Unity engine (not the engine itself): box colliders, ray and sphere queries, and
// rigidbodies moved by the forces the scripts apply. No gravity, no solver, no collision response:
// the host delivers contacts with SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	/// <summary>A box (center and size in its object's space) at its transform.</summary>
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		/// <summary>The rigidbody on this object or its nearest parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t is not null; t = t.parent)
					if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}

		Vector3 Local(Vector3 world) { return transform.InverseTransformPoint(world) - center; }

		/// <summary>Where a ray from outside enters the box, in units along the ray, or -1.</summary>
		internal float Enter(Vector3 origin, Vector3 direction)
		{
			Vector3 o = Local(origin), d = Local(origin + direction) - o, half = size / 2;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > half[i]) return -1; continue; }
				float a = (-half[i] - o[i]) / d[i], b = (half[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(a, b)); far = Math.Min(far, Math.Max(a, b));
			}
			return near <= far && near >= 0 ? near : -1;
		}

		internal bool Touches(Vector3 point, float radius)
		{
			Vector3 l = Local(point), half = size / 2;
			for (int i = 0; i < 3; i++) l[i] = Mathf.Clamp(l[i], -half[i], half[i]);
			return Vector3.Distance(transform.TransformPoint(l + center), point) <= radius;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			return Engine.objects.Where(o => !o.asset && o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
				.SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, maxDistance, DefaultRaycastLayers);
		}

		/// <summary>The nearest collider in the mask's layers that the ray enters within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (var c in Colliders(layerMask))
			{
				float t = c.Enter(ray.origin, ray.direction);
				if (t >= 0 && t <= maxDistance && t < best)
				{
					best = t;
					hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * t, distance = t };
				}
			}
			return hitInfo.collider is not null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders(DefaultRaycastLayers).Where(c => c.Touches(position, radius)).ToArray();
		}
	}

	public class Collision
	{
		/// <summary>A contact with the other object, as the host delivers it.</summary>
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Rigidbody : Component
	{
		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float maxAngularVelocity { get; set; } = 7;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public Vector3 centerOfMass { get; set; }
		Vector3 force, torque;

		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>A force acts over the next fixed step; an impulse changes the velocity at once.</summary>
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Impulse) velocity += f / mass; else force += f;
		}
		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) { AddForce(rotation * f, mode); }
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Impulse) angularVelocity += t / mass; else torque += t;
		}

		/// <summary>
		/// Pushes away from the explosion (lowered by upwardsModifier, so the push also lifts), fading
		/// to nothing at the radius.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
		{
			float distance = Vector3.Distance(worldCenterOfMass, explosionPosition);
			if (explosionRadius > 0 && distance > explosionRadius) return;
			Vector3 away = worldCenterOfMass - (explosionPosition - Vector3.up * upwardsModifier);
			AddForce(away.normalized * explosionForce * (explosionRadius > 0 ? 1 - distance / explosionRadius : 1), mode);
		}

		public void MovePosition(Vector3 p) { position = p; }
		public void MoveRotation(Quaternion r) { rotation = r; }

		internal void Step(float dt)
		{
			if (isKinematic) { force = torque = Vector3.zero; return; }
			Vector3 v = (velocity + force / mass * dt) * Mathf.Clamp01(1 - drag * dt);
			Vector3 w = (angularVelocity + torque / mass * dt) * Mathf.Clamp01(1 - angularDrag * dt);
			force = torque = Vector3.zero;
			if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
			for (int i = 0; i < 3; i++)
			{
				if (((int)constraints & (2 << i)) != 0) v[i] = 0;
				if (((int)constraints & (16 << i)) != 0) w[i] = 0;
			}
			velocity = v; angularVelocity = w;
			position += v * dt;
			if (w.magnitude > 0) rotation = Quaternion.AngleAxis(w.magnitude * dt * 57.29578f, w.normalized) * rotation;
		}
	}

	/// <summary>A joint whose breakForce is 0 breaks (is destroyed) at the next fixed step.</summary>
	public class Joint : Component
	{
		public float breakForce { get; set; } = float.PositiveInfinity;
	}
	public class SpringJoint : Joint
	{
		public float spring { get; set; } = 2;
	}
	public class HingeJoint : Joint { }

	public class PhysicMaterial : Object
	{
		public PhysicMaterial(string name) { this.name = name; }
	}
	public class TerrainData
	{
		public PhysicMaterial physicMaterial { get; set; }
	}
	public class Terrain : Component
	{
		public TerrainData terrainData { get; set; } = new TerrainData();
	}
}
