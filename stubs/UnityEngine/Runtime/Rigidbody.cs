// Stand-in for Unity's Rigidbody: keeps velocity and flags, no simulation; MoveRotation turns the transform.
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
	}
}
