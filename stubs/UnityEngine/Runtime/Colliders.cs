// Stand-in for Unity's colliders: shapes kept as world boxes for the physics queries; CharacterController moves its transform
// and stands on what is below it.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;

		public bool enabled { get; set; } = true;

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		/// <summary>
		/// Rotation is ignored here, while Unity's bounds enclose the rotated shape.
		/// </summary>
		protected Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Vector3 scale = transform.lossyScale;
			return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z))));
		}

		protected Bounds UprightCapsule(Vector3 center, float radius, float height)
		{
			return WorldBox(center, new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return WorldBox(center, size); }
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get { return WorldBox(center, Vector3.one * (2f * radius)); }
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		public override Bounds bounds
		{
			get { return UprightCapsule(center, radius, height); }
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		public bool isGrounded { get; private set; }

		public override Bounds bounds
		{
			get { return UprightCapsule(center, radius, height); }
		}

		public void Move(Vector3 motion)
		{
			// Sideways motion passes through colliders, while Unity's CharacterController is
			// stopped by them or slides along them.
			transform.position += new Vector3(motion.x, 0f, motion.z);
			float clearance = Physics.Clearance(transform, bounds);
			isGrounded = motion.y <= -clearance;
			transform.position += Vector3.up * (isGrounded ? -clearance : motion.y);
		}
	}
}
