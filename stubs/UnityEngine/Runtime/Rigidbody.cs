// Stand-in for Unity's Rigidbody: the physics step moves a non-kinematic body by its velocity, under gravity, and rests it on
// what is below its colliders; no other collision. MoveRotation turns the transform.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;

		public void AddForce(Vector3 force)
		{
			if (!isKinematic)
			{
				velocity += force * Time.fixedDeltaTime;
			}
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}

		public void ResetInertiaTensor()
		{
		}

		internal void Simulate(float step)
		{
			if (isKinematic)
			{
				return;
			}
			if (useGravity)
			{
				velocity += Physics.gravity * step;
			}
			Vector3 move = velocity * step;
			if (SolidBox(out Bounds box))
			{
				float clearance = Physics.Clearance(transform, box);
				if (velocity.y <= 0f && move.y <= -clearance)
				{
					move.y = -clearance;
					velocity.y = 0f;
				}
			}
			transform.position += move;
		}

		// the box around the body's own active solid colliders
		bool SolidBox(out Bounds box)
		{
			Vector3 lo = Vector3.one * float.PositiveInfinity, hi = Vector3.one * float.NegativeInfinity;
			foreach (Collider c in GetComponentsInChildren<Collider>())
			{
				if (c.enabled && !c.isTrigger)
				{
					Bounds b = c.bounds;
					lo = Vector3.Min(lo, b.min);
					hi = Vector3.Max(hi, b.max);
				}
			}
			box = new Bounds((lo + hi) * 0.5f, hi - lo);
			return lo.x <= hi.x;
		}
	}
}
