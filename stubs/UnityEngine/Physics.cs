// Stand-in for UnityEngine's physics: colliders are axis-aligned boxes (or spheres as boxes) at their transforms;
// each frame, pairs that begin to overlap send OnTriggerEnter (when either is a trigger) or OnCollisionEnter.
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
