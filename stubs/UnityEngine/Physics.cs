// Stands in for the Unity engine (4.x API): colliders, triggers, raycasts, mouse messages,
// Rigidbody and NavMeshAgent. No physics engine: spheres and boxes (scaled by the object's scale,
// rotation ignored) are tested for overlap each physics step, and what Unity would tell the game's
// scripts is sent to them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Active { get { return enabled && !destroyed && gameObject.IsLive && gameObject.activeInHierarchy; } }
		internal Vector3 WorldCenter(Vector3 center) { return transform.position + Vector3.Scale(transform.lossyScale, center); }
		internal abstract Vector3 ClosestPoint(Vector3 p);
		internal abstract bool Overlaps(Collider other);
		/// <summary>Distance along the ray to this collider, or -1.</summary>
		internal abstract float Hit(Ray ray);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 Center { get { return WorldCenter(center); } }
		internal float Radius
		{
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 d = p - Center;
			return d.magnitude <= Radius ? p : Center + d.normalized * Radius;
		}

		internal override bool Overlaps(Collider other) { return Vector3.Distance(other.ClosestPoint(Center), Center) <= Radius; }

		internal override float Hit(Ray ray)
		{
			Vector3 oc = ray.origin - Center;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - Radius * Radius, disc = b * b - c;
			if (disc < 0) return -1f;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0) t = -b + Mathf.Sqrt(disc) >= 0 ? 0f : -1f;
			return t;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 Min { get { return WorldCenter(center) - Half; } }
		internal Vector3 Max { get { return WorldCenter(center) + Half; } }
		Vector3 Half
		{
			get { Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2f; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 min = Min, max = Max;
			return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
		}

		internal override bool Overlaps(Collider other)
		{
			if (other is BoxCollider b)
			{
				Vector3 aMin = Min, aMax = Max, bMin = b.Min, bMax = b.Max;
				return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
			}
			return other.Overlaps(this);
		}

		internal override float Hit(Ray ray)
		{
			float tMin = 0f, tMax = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			Vector3 min = Min, max = Max;
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return -1f; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
				if (tMin > tMax) return -1f;
			}
			return tMin;
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		/// <summary>
		/// This stub never reads useGravity or mass in its step. Non-kinematic bodies only coast at
		/// their velocity, whereas Unity adds gravity to them when useGravity is set.
		/// </summary>
		public bool isKinematic, useGravity = true;

		/// <summary>As Unity's default ForceMode.Force: force / mass over a physics step.</summary>
		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
	}

	public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }

	/// <summary>Walks its object straight to its destination at its speed.</summary>
	public class NavMeshAgent : Behaviour
	{
		Vector3 target;
		bool hasPath;

		/// <summary>
		/// The stub never reads angularSpeed, acceleration, updateRotation or
		/// obstacleAvoidanceType. Move goes at full speed from the first step, without speeding up,
		/// turning or avoiding anything, unlike Unity's agent.
		/// </summary>
		public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f;
		public bool updateRotation = true;
		public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public Vector3 velocity { get; private set; }
		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; } }
		public Vector3 destination { get { return target; } set { target = value; hasPath = true; } }

		/// <summary>
		/// This always returns true. Unity's SetDestination returns false when the destination
		/// cannot be requested.
		/// </summary>
		public bool SetDestination(Vector3 target) { destination = target; return true; }

		internal void Move(float dt)
		{
			Vector3 from = transform.position;
			if (!hasPath || !enabled || dt <= 0f) { velocity = Vector3.zero; return; }
			transform.position = Vector3.MoveTowards(from, target, speed * dt);
			velocity = (transform.position - from) / dt;
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Collider mouseDownOn, mouseOver;

		static List<Collider> Colliders()
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.OfType<Collider>().Where(c => c.Active).ToList();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity); }

		/// <summary>The nearest enabled collider that the ray hits within distance; as Unity's default
		/// layer mask, colliders on layer 2 (Ignore Raycast) are skipped; as in Unity, so is a collider
		/// the ray starts inside.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			Ray ray = new Ray(origin, direction);
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in Colliders())
			{
				if (c.gameObject.layer == 2 || c.ClosestPoint(origin) == origin) continue;
				float t = c.Hit(ray);
				if (t >= 0f && t <= distance && t < hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) };
			}
			return hitInfo.collider != null;
		}

		/// <summary>One physics step: bodies and agents move, then trigger messages are sent.</summary>
		internal static void Step()
		{
			foreach (GameObject g in Engine.LiveObjects().Where(g => g.activeInHierarchy))
			{
				Rigidbody body = g.GetComponent<Rigidbody>();
				if (body != null && !body.isKinematic) g.transform.position += body.velocity * Time.deltaTime;
				g.GetComponent<NavMeshAgent>()?.Move(Time.deltaTime);
			}
			List<Collider> all = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			// A pair counts only if one of its colliders is a trigger, and no Rigidbody is
			// required. Unity requires a Rigidbody on one of the pair for trigger messages. Solid
			// pairs get no OnCollision messages and never block each other.
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j]))
						now.Add((all[i], all[j]));
			foreach (var pair in now) Tell(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1.Active && p.Item2.Active).ToList()) Tell(pair, "OnTriggerExit");
			touching = now;
		}

		static void Tell((Collider a, Collider b) pair, string message)
		{
			Engine.Send(new[] { pair.a.gameObject }, message, pair.b);
			Engine.Send(new[] { pair.b.gameObject }, message, pair.a);
		}

		/// <summary>Mouse messages, as Unity sends them, to the collider under the mouse.</summary>
		internal static void Mouse()
		{
			Camera cam = Camera.main;
			Collider under = null;
			if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit)) under = hit.collider;
			// Unity also sends OnMouseOver every frame the mouse stays over a collider, and
			// OnMouseUpAsButton on release over the pressed collider. This stub sends neither.
			if (mouseOver != null && mouseOver != under) Engine.Send(new[] { mouseOver.gameObject }, "OnMouseExit", null);
			if (under != null && under != mouseOver) Engine.Send(new[] { under.gameObject }, "OnMouseEnter", null);
			mouseOver = under;
			if (Input.GetMouseButtonDown(0) && under != null)
			{
				mouseDownOn = under;
				Engine.Send(new[] { under.gameObject }, "OnMouseDown", null);
			}
			else if (Input.GetMouseButton(0) && mouseDownOn) Engine.Send(new[] { mouseDownOn.gameObject }, "OnMouseDrag", null);
			if (Input.GetMouseButtonUp(0) && mouseDownOn)
			{
				Engine.Send(new[] { mouseDownOn.gameObject }, "OnMouseUp", null);
				mouseDownOn = null;
			}
		}

		internal static void Reset() { touching.Clear(); mouseDownOn = mouseOver = null; }
	}
}
