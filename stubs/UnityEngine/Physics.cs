// Stand-in for UnityEngine's physics: colliders are axis-aligned boxes (or spheres as boxes) at their transforms;
// each frame, pairs that begin to overlap send OnTriggerEnter (when either is a trigger) or OnCollisionEnter.
// Raycast finds the nearest enabled collider of an active object whose box the ray passes through (of equally near ones,
// the one made last, as what opens later is drawn over what was there).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		static readonly HashSet<long> ignored = new HashSet<long>();
		static readonly HashSet<string> touching = new HashSet<string>();

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			long k = Key(layer1, layer2);
			if (ignore) ignored.Add(k); else ignored.Remove(k);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored.Contains(Key(layer1, layer2)); }
		static long Key(int a, int b) { return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a; }
		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			bool found = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				float d;
				if (!c.enabled || !Enters(c.bounds, origin, dir, out d) || d > maxDistance || (found && d > hitInfo.distance)) continue;
				found = true;
				hitInfo = new RaycastHit { collider = c, distance = d, point = origin + dir * d };
			}
			return found;
		}
		// Slab test: the distance along the ray at which it enters the box (0 when it starts inside).
		static bool Enters(Bounds b, Vector3 o, Vector3 d, out float distance)
		{
			float near = 0f, far = float.PositiveInfinity;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				float min = b.min[i], max = b.max[i];
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < min || o[i] > max) return false;
					continue;
				}
				float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				near = Mathf.Max(near, t1);
				far = Mathf.Min(far, t2);
				if (near > far) return false;
			}
			distance = near;
			return true;
		}

		internal static void Simulate()
		{
			List<Collider> all = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) all.Add(c);
			HashSet<string> now = new HashSet<string>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					string key = a.GetInstanceID() + ":" + b.GetInstanceID();
					now.Add(key);
					if (touching.Contains(key)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					Deliver(a, b, trigger);
					Deliver(b, a, trigger);
				}
			touching.Clear();
			touching.UnionWith(now);
		}
		static void Deliver(Collider to, Collider other, bool trigger)
		{
			if (!to || !to.gameObject.activeInHierarchy) return;
			foreach (MonoBehaviour m in to.gameObject.GetComponents<MonoBehaviour>())
				if (m.enabled) EngineLoop.Send(m, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)other : new Collision { collider = other });
		}
	}

	public struct Ray
	{
		Vector3 originValue, directionValue;
		public Ray(Vector3 origin, Vector3 direction) { originValue = origin; directionValue = direction.normalized; }
		public Vector3 origin { get { return originValue; } set { originValue = value; } }
		public Vector3 direction { get { return directionValue; } set { directionValue = value.normalized; } }
		public Vector3 GetPoint(float distance) { return originValue + directionValue * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), transform.lossyScale * (radius * 2f)); } }
	}
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
	}
}
