// Stand-in for Unity's player loop (not a Unity API): the host and the tests drive the frame loop through EngineLoop.Step.
// A frame: pending scene load, posted callbacks, Start, Update, coroutines and Invoke, triggers, LateUpdate,
// end-of-frame coroutines, then the Destroy calls that came due.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal class Invocation { public string method; public float at; public float rate; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static readonly FrameContext context = new FrameContext();
		static List<Behaviour> pendingAwake;
		internal static string pendingScene;
		internal static bool assetMode;
		static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
		internal static void WhenLoaded(AsyncOperation op) { loading.Add(op); }

		// Registers what a scene's root objects carry; scenes are not written (see host/).
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		// Runs one frame of dt seconds.
		public static void Step(float dt)
		{
			if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
			Time.Advance(dt);
			if (pendingScene != null) LoadPendingScene();
			context.Run();
			foreach (Behaviour b in Live())
				if (!b.started && b.isActiveAndEnabled && b.awoken) { b.started = true; SendOrStart(b, "Start", null); }
			foreach (Behaviour b in Live()) if (b.isActiveAndEnabled && b.started) Send(b, "Update");
			foreach (MonoBehaviour m in LiveMono()) RunCoroutines(m, false);
			foreach (MonoBehaviour m in LiveMono()) RunInvokes(m);
			Physics.Simulate();
			foreach (Behaviour b in Live()) if (b.isActiveAndEnabled && b.started) Send(b, "LateUpdate");
			foreach (MonoBehaviour m in LiveMono()) RunCoroutines(m, true);
			foreach (KeyValuePair<Object, float> d in toDestroy.ToArray())
				if (d.Value <= Time.time) { toDestroy.Remove(d); DestroyNow(d.Key); }
		}

		// Removes every object: a fresh engine, for tests.
		public static void Reset()
		{
			// twice more for what OnDestroy made while the scene went (a singleton asked for), as it would outlive it
			for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
				foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear();
			toDestroy.Clear();
			pendingScene = null;
			pendingAwake = null;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
		}

		// A stand-in for what a scene or prefab file held: each null public or [SerializeField] field of a Component or
		// GameObject type gets a child GameObject named after the field, carrying that component: the child of that name
		// that the prefab file already lists (with the components it gave it), else a new one. A null field of the game's
		// own [Serializable] class gets a new one, as Unity's serializer gives it.
		public static void Fill(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))) continue;
					if (f.IsDefined(typeof(HideInInspector), true) || f.GetValue(c) as Object != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(GameObject)) f.SetValue(c, Child(c, f.Name).gameObject);
					else if (ft == typeof(Transform)) f.SetValue(c, Child(c, f.Name));
					else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour))
					{
						Transform child = Child(c, f.Name);
						f.SetValue(c, child.GetComponent(ft) ?? child.gameObject.AddComponent(ft));
					}
					else if (ft.IsClass && ft.IsSerializable && ft.Assembly == c.GetType().Assembly && f.GetValue(c) == null && ft.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(c, Activator.CreateInstance(ft));
				}
		}
		static Transform Child(Component c, string name)
		{
			Transform listed = c.transform.Find(name);
			if (listed != null) return listed;
			GameObject g = new GameObject(name);
			g.transform.SetParent(c.transform, false);
			return g.transform;
		}

		internal static IEnumerable<GameObject> AllObjects() { return objects.ToArray(); }
		internal static void Register(GameObject g) { objects.Add(g); }

		static List<Behaviour> Live()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed) foreach (Component c in g.components) if (c is Behaviour && !c.destroyed) list.Add((Behaviour)c);
			return list;
		}
		static IEnumerable<MonoBehaviour> LiveMono()
		{
			foreach (Behaviour b in Live()) if (b is MonoBehaviour && !b.destroyed) yield return (MonoBehaviour)b;
		}

		internal static void LoadScene(string name) { pendingScene = name; }
		static void LoadPendingScene()
		{
			string name = pendingScene;
			pendingScene = null;
			Action build;
			if (!Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.keepOnLoad && !g.destroyed) DestroyNow(g);
			SceneManagement.SceneManager.SetActive(name);
			BeginBuild();
			build();
			EndBuild();
			SceneManagement.SceneManager.RaiseLoaded();
			foreach (AsyncOperation op in loading) op.isDone = true;
			loading.Clear();
		}

		// While a scene or prefab is being built, Awake waits until it is complete, as in Unity.
		public static void BeginBuild() { if (pendingAwake == null) pendingAwake = new List<Behaviour>(); }
		public static void EndBuild()
		{
			List<Behaviour> list = pendingAwake;
			pendingAwake = null;
			if (list != null) foreach (Behaviour b in list) Wake(b);
		}

		internal static void ComponentAdded(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || c.owner.isAsset) return;
			if (pendingAwake != null) pendingAwake.Add(b);
			else Wake(b);
		}
		internal static void Spawned(List<GameObject> made)
		{
			foreach (GameObject g in made)
				foreach (Component c in g.components.ToArray()) ComponentAdded(c);
		}
		static void Wake(Behaviour b)
		{
			if (b.awoken || b.destroyed || b.owner == null || !b.owner.activeInHierarchy) return;
			b.awoken = true;
			SendOrStart(b, "Awake", null);
			if (b.enabled && !b.destroyed && b.owner.activeInHierarchy) Send(b, "OnEnable");
		}

		internal static void ActiveChanged(GameObject g, bool active)
		{
			foreach (Component c in g.GetComponentsInChildren<Component>(true))
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.owner == null) continue;
				if (active && b.owner.activeInHierarchy)
				{
					if (!b.awoken) { if (pendingAwake != null) pendingAwake.Add(b); else Wake(b); }
					else if (b.enabled) Send(b, "OnEnable");
				}
				else if (!active && b.awoken)
				{
					if (b.enabled) Send(b, "OnDisable");
					if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float t) { toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject g = obj as GameObject;
			if (g != null)
			{
				foreach (Transform child in g.transform) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray()) DestroyComponent(c, g.activeInHierarchy);
				g.destroyed = true;
				if (g.transform.parent != null) g.transform.SetParent(null, false);
				objects.Remove(g);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null) { DestroyComponent(comp, comp.owner != null && comp.owner.activeInHierarchy); comp.owner.components.Remove(comp); return; }
			obj.destroyed = true;
		}
		static void DestroyComponent(Component c, bool active)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken)
			{
				if (active && b.enabled) Send(b, "OnDisable");
				Send(b, "OnDestroy");
			}
			if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
			c.destroyed = true;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo cand in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (cand.Name == name && cand.GetParameters().Length <= 1 && !cand.IsGenericMethod) { m = cand; break; }
			methodCache[key] = m;
			return m;
		}

		internal static bool Send(Behaviour b, string method) { return Send(b, method, null); }
		// Calls a message on a behaviour; a message written as a coroutine is started as one.
		internal static bool Send(Behaviour b, string method, object arg)
		{
			if (b.destroyed) return false;
			return SendOrStart(b, method, arg);
		}
		static bool SendOrStart(Behaviour b, string method, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), method);
			if (m == null) return false;
			object r;
			try
			{
				r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return true;
			}
			if (r is IEnumerator && b is MonoBehaviour && b.owner != null && b.owner.activeInHierarchy) ((MonoBehaviour)b).StartCoroutine((IEnumerator)r);
			return true;
		}

		static void RunCoroutines(MonoBehaviour m, bool endOfFrame)
		{
			foreach (Coroutine c in m.coroutines.ToArray())
				if (c.waitsForEndOfFrame == endOfFrame && !m.destroyed) c.Advance();
			m.coroutines.RemoveAll(c => c.done);
		}
		static void RunInvokes(MonoBehaviour m)
		{
			foreach (Invocation i in m.invokes.ToArray())
			{
				if (i.at > Time.time || !m.isActiveAndEnabled) continue;
				if (i.rate >= 0) i.at += Math.Max(i.rate, 0.0001f); else m.invokes.Remove(i);
				Send(m, i.method);
			}
		}

		// Unity's own SynchronizationContext: what other threads Post runs on the frame loop.
		class FrameContext : SynchronizationContext
		{
			readonly Queue<KeyValuePair<SendOrPostCallback, object>> queue = new Queue<KeyValuePair<SendOrPostCallback, object>>();
			public override void Post(SendOrPostCallback d, object state) { lock (queue) queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state)); }
			public override void Send(SendOrPostCallback d, object state) { Post(d, state); }
			public void Run()
			{
				while (true)
				{
					KeyValuePair<SendOrPostCallback, object> item;
					lock (queue) { if (queue.Count == 0) return; item = queue.Dequeue(); }
					try { item.Key(item.Value); } catch (Exception e) { Debug.LogException(e); }
				}
			}
		}
	}
}
