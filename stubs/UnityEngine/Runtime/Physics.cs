// Stand-in for Unity's physics: rays and sweeps tested against active, enabled colliders' world boxes. The step after FixedUpdate
// moves the Rigidbodies (gravity, resting on what is below) and sends the trigger messages; nothing else is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int AllLayers = -1;
		public const int DefaultRaycastLayers = -5;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// How far apart a body rests from what it stands on (Unity's default contact offset).
		internal const float ContactOffset = 0.01f;

		static List<(Collider trigger, Collider other)> touching = new List<(Collider, Collider)>();

		static Physics()
		{
			EngineLoop.Resetting += () => touching.Clear();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return Hits(new Ray(origin, direction), 0f, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal).Count > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return First(Hits(ray, 0f, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal), out hitInfo);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return Hits(new Ray(origin, direction), 0f, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal).ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			return Hits(ray, 0f, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal).ToArray();
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return First(Hits(new Ray(origin, direction), radius, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal), out hitInfo);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			return First(Hits(ray, radius, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
		}

		public static int OverlapCapsuleNonAlloc(Vector3 point0, Vector3 point1, float radius, Collider[] results)
		{
			Vector3 lo = new Vector3(Math.Min(point0.x, point1.x), Math.Min(point0.y, point1.y), Math.Min(point0.z, point1.z));
			Vector3 hi = new Vector3(Math.Max(point0.x, point1.x), Math.Max(point0.y, point1.y), Math.Max(point0.z, point1.z));
			// The capsule is tested as its bounding box, so colliders near its rounded ends count
			// that Unity's capsule would miss.
			Bounds capsule = new Bounds((lo + hi) * 0.5f, hi - lo + Vector3.one * (2f * radius));
			int count = 0;
			foreach (Collider c in Colliders(AllLayers, QueryTriggerInteraction.UseGlobal))
			{
				if (count < results.Length && c.bounds.Intersects(capsule))
				{
					results[count++] = c;
				}
			}
			return count;
		}

		// Nothing collides here, so ignoring collisions changes nothing.
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
		}

		// Non-Unity: the physics step the engine runs after FixedUpdate.
		internal static void Simulate(float step)
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				body.Simulate(step);
			}
			Triggers();
		}

		// A trigger and another collider that start or stop overlapping, a Rigidbody or CharacterController on one side and not one
		// body, each get OnTriggerEnter/OnTriggerExit with the other; one that is switched off or destroyed inside gets no exit.
		static void Triggers()
		{
			List<Collider> live = new List<Collider>(Colliders(AllLayers, QueryTriggerInteraction.UseGlobal));
			List<(Collider trigger, Collider other)> now = new List<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
			{
				if (!live[i].isTrigger)
				{
					continue;
				}
				Transform body = Body(live[i], out bool moves);
				for (int j = 0; j < live.Count; j++)
				{
					if (j != i && !(live[j].isTrigger && j < i) && live[i].bounds.Intersects(live[j].bounds))
					{
						Transform otherBody = Body(live[j], out bool otherMoves);
						if ((moves || otherMoves) && body != otherBody)
						{
							now.Add((live[i], live[j]));
						}
					}
				}
			}
			foreach ((Collider trigger, Collider other) in now)
			{
				if (!touching.Exists(p => ReferenceEquals(p.trigger, trigger) && ReferenceEquals(p.other, other)))
				{
					Tell("OnTriggerEnter", trigger, other);
				}
			}
			foreach ((Collider trigger, Collider other) in touching)
			{
				if (live.Contains(trigger) && live.Contains(other) && !now.Exists(p => ReferenceEquals(p.trigger, trigger) && ReferenceEquals(p.other, other)))
				{
					Tell("OnTriggerExit", trigger, other);
				}
			}
			touching = now;
		}

		static void Tell(string message, Collider trigger, Collider other)
		{
			trigger.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			other.gameObject.SendMessage(message, trigger, SendMessageOptions.DontRequireReceiver);
		}

		// The body a collider belongs to: the nearest Rigidbody or CharacterController above it (moves), else its own object.
		static Transform Body(Collider c, out bool moves)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				if (t.GetComponent<Rigidbody>() != null || t.GetComponent<CharacterController>() != null)
				{
					moves = true;
					return t;
				}
			}
			moves = false;
			return c.transform;
		}

		// Non-Unity: how far a body whose colliders fill `box` may go down before it rests on the highest solid surface (not its
		// own) under its centre and not above its top, less the contact offset: negative when it has sunk into that surface, so
		// that it steps up onto it; infinity when nothing is below.
		internal static float Clearance(Transform body, Bounds box)
		{
			Ray down = new Ray(new Vector3(box.center.x, box.max.y + 1e4f, box.center.z), Vector3.down);
			foreach (RaycastHit hit in Hits(down, 0f, float.PositiveInfinity, AllLayers, QueryTriggerInteraction.Ignore))
			{
				Transform t = hit.transform;
				while (t != null && t != body)
				{
					t = t.parent;
				}
				if (t == null && hit.point.y <= box.max.y)
				{
					return box.min.y - hit.point.y - ContactOffset;
				}
			}
			return float.PositiveInfinity;
		}

		static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction triggers)
		{
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && triggers == QueryTriggerInteraction.Ignore))
				{
					yield return c;
				}
			}
		}

		// A cast that starts inside a box does not hit that box, as in Unity.
		static List<RaycastHit> Hits(Ray ray, float radius, float maxDistance, int layerMask, QueryTriggerInteraction triggers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask, triggers))
			{
				Bounds box = c.bounds;
				// A sphere is swept as this box grown by its radius, so corners are hit from
				// further out than in Unity, and the point lies on the grown box, not on the
				// collider.
				box.extents += Vector3.one * radius;
				if (!box.Contains(ray.origin) && box.IntersectRay(ray, out float distance) && distance <= maxDistance)
				{
					Vector3 point = ray.GetPoint(distance);
					hits.Add(new RaycastHit { collider = c, point = point, normal = FaceNormal(box, point), distance = distance });
				}
			}
			// Sorted nearest first, RaycastAll included, whose order Unity leaves open.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}

		static Vector3 FaceNormal(Bounds box, Vector3 point)
		{
			Vector3 d = point - box.center;
			float x = Math.Abs(d.x) / Math.Max(box.extents.x, 1e-6f);
			float y = Math.Abs(d.y) / Math.Max(box.extents.y, 1e-6f);
			float z = Math.Abs(d.z) / Math.Max(box.extents.z, 1e-6f);
			if (y >= x && y >= z)
			{
				return new Vector3(0f, Math.Sign(d.y), 0f);
			}
			return x >= z ? new Vector3(Math.Sign(d.x), 0f, 0f) : new Vector3(0f, 0f, Math.Sign(d.z));
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;

		public Transform transform
		{
			// Always the collider's own transform; Unity gives the Rigidbody's transform when the
			// collider has one.
			get { return collider != null ? collider.transform : null; }
		}
	}

	public enum QueryTriggerInteraction
	{
		UseGlobal,
		Ignore,
		Collide
	}

	public struct LayerMask
	{
		// The built-in layers and the game's own (their numbers are this stand-in's choice).
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Terrain", "NPC", "Buildings", "Resources", "StaticBig", "StaticSmall" };

		public int value;

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			return new LayerMask { value = value };
		}

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer >= 0)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}
}
