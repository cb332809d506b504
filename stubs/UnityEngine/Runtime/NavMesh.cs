// Stand-in for Unity's navigation (UnityEngine.AI): the mesh is the top of the ground (the Terrain layer's colliders), and a point
// with no ground within reach is on it as it is; an agent walks straight to its destination at its speed, and stops in the step
// that brings it within its stopping distance.
using System;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		public bool isStopped;
		Vector3 target;

		public bool hasPath { get; private set; }

		public Vector3 velocity { get; private set; }

		public bool isOnNavMesh
		{
			get { return isActiveAndEnabled; }
		}

		public float remainingDistance
		{
			get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; }
		}

		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			hasPath = true;
			return true;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.end = targetPosition;
			path.valid = true;
			return true;
		}

		public bool SetPath(NavMeshPath path)
		{
			return path != null && path.valid && SetDestination(path.end);
		}

		public void Resume()
		{
			isStopped = false;
		}

		public void ResetPath()
		{
			hasPath = false;
			velocity = Vector3.zero;
		}

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			ResetPath();
			return true;
		}

		void Update()
		{
			velocity = Vector3.zero;
			if (!hasPath || isStopped || Time.deltaTime <= 0f)
			{
				return;
			}
			Vector3 to = target - transform.position;
			float distance = to.magnitude;
			float step = distance - stoppingDistance > 0f ? Math.Min(speed * Time.deltaTime, distance) : 0f;
			if (step > 0f)
			{
				Vector3 direction = to / distance;
				transform.position += direction * step;
				velocity = direction * (step / Time.deltaTime);
				Vector3 flat = new Vector3(direction.x, 0f, direction.z);
				if (flat.sqrMagnitude > 1e-6f)
				{
					transform.rotation = Quaternion.LookRotation(flat);
				}
			}
			if (distance - step <= Math.Max(stoppingDistance, 0.01f))
			{
				hasPath = false;
			}
		}
	}

	public class NavMeshPath
	{
		internal Vector3 end;
		internal bool valid;
	}

	public struct NavMeshHit
	{
		public Vector3 position;
		public bool hit;
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		// The built-in areas, then the game's own.
		static readonly string[] areas = { "Walkable", "Not Walkable", "Jump", "Water", "OnWater", "Dno" };

		public static int GetAreaFromName(string areaName)
		{
			return Array.IndexOf(areas, areaName);
		}

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			Ray down = new Ray(sourcePosition + Vector3.up * maxDistance, Vector3.down);
			bool ground = Physics.Raycast(down, out RaycastHit top, 2f * maxDistance, LayerMask.GetMask("Terrain"));
			hit = new NavMeshHit { position = ground ? top.point : sourcePosition, hit = true };
			return true;
		}
	}
}
