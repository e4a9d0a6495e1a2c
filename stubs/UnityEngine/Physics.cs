// Stand-in for the Unity engine (UnityEngine.dll): rigidbodies, colliders and raycasts. There is no
// collision detection: the host builds a Collision and sends OnCollisionEnter, as the engine would.
using System;

namespace UnityEngine
{
	public enum ForceMode { Acceleration, Impulse }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag;
		public RigidbodyConstraints constraints;
		public bool isKinematic;
		public bool useGravity = true;
		private Vector3 acceleration, push;

		/// <summary>Applied at the next physics step, after FixedUpdate.</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Acceleration)
			{
				acceleration += force;
			}
			else
			{
				push += force * (1 / mass);
			}
		}

		/// <summary>One physics step: forces, gravity and drag change the velocity, which moves the body along its free axes.</summary>
		internal void Step(float seconds)
		{
			if (!isKinematic)
			{
				velocity += push + (acceleration + (useGravity ? new Vector3(0, -9.81f, 0) : Vector3.zero)) * seconds;
				velocity *= Mathf.Clamp(1 - drag * seconds, 0, 1);
				velocity.x *= Free(RigidbodyConstraints.FreezePositionX);
				velocity.y *= Free(RigidbodyConstraints.FreezePositionY);
				velocity.z *= Free(RigidbodyConstraints.FreezePositionZ);
				transform.position += velocity * seconds;
			}
			acceleration = push = Vector3.zero;
		}

		float Free(RigidbodyConstraints axis)
		{
			return (constraints & axis) == 0 ? 1 : 0;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>The box around the transform's position that raycasts hit.</summary>
		public Vector3 size = new Vector3(2, 2, 2);
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Transform transform;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest enabled collider of an active object whose box the segment enters; a box
		/// that holds the start of the ray is not hit.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit { distance = distance };
			Vector3 dir = direction * (1 / direction.magnitude);
			foreach (GameObject target in FrameLoop.objects)
			{
				Collider box = target.GetComponent<Collider>();
				if (box == null || !box.enabled || !target.activeInHierarchy)
				{
					continue;
				}
				Vector3 low = target.transform.position - box.size * 0.5f, high = target.transform.position + box.size * 0.5f;
				float enter = 0, exit = float.MaxValue;
				bool inside = true;
				for (int axis = 0; axis < 3; axis++)
				{
					float o = Axis(origin, axis), d = Axis(dir, axis), lo = Axis(low, axis), hi = Axis(high, axis);
					inside &= o > lo && o < hi;
					if (Math.Abs(d) < 1e-6f)
					{
						if (o < lo || o > hi) exit = -1;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (!inside && enter <= exit && enter <= hitInfo.distance)
				{
					hitInfo = new RaycastHit { transform = target.transform, distance = enter };
				}
			}
			return hitInfo.transform != null;
		}

		static float Axis(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}
	}
}
