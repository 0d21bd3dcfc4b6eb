// Stands in for the Unity engine (4.x API): the frame loop that plays the engine's part, and the
// host side (public members of Engine) that a run or a test uses to step frames, feed input, make
// prefabs and read what the game did.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static (string name, int index, AsyncOperation op)? pendingLoad;

		class Invocation { public MonoBehaviour owner; public string method; public float time; }

		/// <summary>Names of the build's levels, by index, for LoadLevel(int).</summary>
		public static List<string> Levels = new List<string>();
		/// <summary>Called once a level has loaded, with its name: the host builds that scene's objects.</summary>
		public static Action<string> LevelLoaded;
		public static readonly List<string> AdditiveLoads = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static readonly List<string> Screenshots = new List<string>();
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool QuitCalled;

		/// <summary>Puts the engine back to a fresh start: no objects, prefs, time, input or records.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToList()) DestroyNow(g);
			objects.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear();
			pendingLoad = null; LevelLoaded = null; Levels.Clear();
			AdditiveLoads.Clear(); OpenedUrls.Clear(); Screenshots.Clear(); Errors.Clear(); QuitCalled = false;
			AndroidJavaClass.Calls.Clear();
			PlayerPrefs.DeleteAll();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Physics.Reset();
			Application.loadedLevelName = ""; Application.loadedLevel = 0;
		}

		/// <summary>Runs one frame of dt seconds (scaled by Time.timeScale), as the engine would.</summary>
		public static void Step(float dt = 1f / 60f)
		{
			Input.BeginFrame();
			Time.Advance(dt);
			foreach (MonoBehaviour mb in Running()) StartIfNeeded(mb);
			// FixedUpdate and the physics step run exactly once per Step whatever dt is, unlike
			// Unity, which runs them zero or more times a frame at its fixed timestep.
			foreach (MonoBehaviour mb in Running()) Call(mb, "FixedUpdate");
			Physics.Step();
			Physics.Mouse();
			foreach (Invocation inv in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
			{
				if (!invokes.Contains(inv)) continue;
				invokes.Remove(inv);
				if (!inv.owner.destroyed) Call(inv.owner, inv.method);
			}
			foreach (MonoBehaviour mb in Running()) { StartIfNeeded(mb); Call(mb, "Update"); }
			foreach (Coroutine co in coroutines.ToList()) Advance(co);
			foreach (MonoBehaviour mb in Running()) Call(mb, "LateUpdate");
			foreach (Renderer r in LiveObjects().SelectMany(g => g.components).OfType<Renderer>().ToList())
			{
				// Visible here means an enabled renderer on an active object, with no camera
				// check, unlike Unity, where a renderer is visible only while some camera sees it.
				bool visible = r.enabled && r.gameObject.activeInHierarchy;
				if (visible == r.isVisible) continue;
				r.isVisible = visible;
				Send(new[] { r.gameObject }, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
			}
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in Running()) Call(mb, "OnGUI");
			Input.EndFrame();
			EndOfFrame();
		}

		/// <summary>Steps frames until the condition holds; false if it never did within maxFrames.</summary>
		public static bool StepUntil(Func<bool> condition, int maxFrames = 10000, float dt = 1f / 60f)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Step(dt);
			}
			return condition();
		}

		/// <summary>Makes a prefab: an object that the frame loop and Find skip, for Instantiate.</summary>
		public static GameObject MakePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isPrefab = true;
			return go;
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.OfType<MonoBehaviour>().Where(b => b.enabled && !b.destroyed).ToList();
		}

		static void StartIfNeeded(MonoBehaviour mb)
		{
			if (mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) return;
			mb.started = true;
			Call(mb, "Start");
		}

		static void EndOfFrame()
		{
			foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToList())
			{
				destroyQueue.Remove(d);
				if (!d.obj.destroyed) DestroyNow(d.obj);
			}
			if (pendingLoad == null) return;
			var load = pendingLoad.Value;
			pendingLoad = null;
			foreach (GameObject g in LiveObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
				DestroyNow(g);
			Application.loadedLevelName = load.name;
			Application.loadedLevel = load.index;
			Time.LevelLoaded();
			if (load.op != null) load.op.done = true;
			LevelLoaded?.Invoke(load.name);
		}

		internal static AsyncOperation LoadLevel(string name, int index, bool additive)
		{
			// A name not in Levels gives index -1 and is still loaded, with the scene cleared and
			// LevelLoaded called, unlike Unity, which logs an error and loads nothing.
			if (index < 0) index = Levels.IndexOf(name);
			if (name == null) name = index >= 0 && index < Levels.Count ? Levels[index] : index.ToString();
			AsyncOperation op = new AsyncOperation();
			// An additive load only records its name and is done at once; no objects are made and
			// LevelLoaded is not called, unlike Unity, which adds that level's objects.
			if (additive) { AdditiveLoads.Add(name); op.done = true; }
			else pendingLoad = (name, index, op);
			return op;
		}

		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => g.IsLive).ToList(); }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Awaken(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
		}

		internal static void OnBecameActive(GameObject go)
		{
			if (!go.IsLive) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				if (!mb.awoken) Awaken(mb);
				else if (mb.enabled) Call(mb, "OnEnable");
		}

		internal static void OnBecameInactive(GameObject go)
		{
			if (!go.IsLive) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
				StopCoroutines(mb, null);
			}
		}

		internal static void QueueDestroy(Object obj, float time) { destroyQueue.Add((obj, time)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.Tree().Reverse().ToList())
				{
					foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c, false);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (obj is Component c) DestroyComponent(c, true);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool remove)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb && mb.awoken && c.gameObject.IsLive)
			{
				if (mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			c.destroyed = true;
			if (remove) c.gameObject.components.Remove(c);
			invokes.RemoveAll(i => i.owner == (object)c);
			coroutines.RemoveAll(co => co.owner == (object)c);
		}

		/// <summary>Copies an object with its components and children; references into the copied
		/// hierarchy point at the copy. Returns the copy, or the copy's matching component.</summary>
		internal static Object Instantiate(Object original, Vector3? position)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, null, map);
			foreach (object o in map.Values.ToList())
				if (o is Component c && !(c is Transform)) Remap(c, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			foreach (Transform t in copy.transform.Tree().ToList())
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.components.ToList()) Awaken(c);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.isPrefab = parent == null;
			copy.activeSelfFlag = source.activeSelfFlag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null) { copy.transform.parent = parent; copy.transform.localPosition = source.transform.localPosition; }
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				// MemberwiseClone copies every field, private and non-serialized ones included,
				// and Remap renews only references to Objects, so other reference fields stay
				// shared with the source; Unity copies only serialized fields and leaves the rest
				// at their initial values.
				Component clone = (Component)MemberwiseCloneOf(c);
				clone.NewId();
				clone.Attach(copy);
				if (clone is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children.ToList()) CloneTree(child.gameObject, copy.transform, map);
			if (parent == null) copy.isPrefab = false;
			return copy;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object MemberwiseCloneOf(object o) { return memberwiseClone.Invoke(o, null); }

		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v == null) continue;
					if (map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
					else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) != null && map.TryGetValue(copy.GetValue(i), out object m)) copy.SetValue(m, i);
						f.SetValue(c, copy);
					}
					else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
					{
						IList copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object item in list) copy.Add(item != null && map.TryGetValue(item, out object m) ? m : item);
						f.SetValue(c, copy);
					}
				}
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, int args = -1)
		{
			if (methods.TryGetValue((type, name + args), out MethodInfo cached)) return cached;
			MethodInfo found = null;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && (args < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length <= args))
					.OrderBy(m => args < 0 ? m.GetParameters().Length : -m.GetParameters().Length).FirstOrDefault();
			methods[(type, name + args)] = found;
			return found;
		}

		/// <summary>Calls a behaviour's method by name, as the engine does its messages: an error is
		/// logged (and kept in Errors) and the frame goes on.</summary>
		internal static void Call(MonoBehaviour mb, string name, object value = null, bool hasValue = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, hasValue ? 1 : 0);
			if (m == null) return;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
			}
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Debug.LogError(e.InnerException);
			}
		}

		internal static void Send(IEnumerable<GameObject> targets, string name, object value)
		{
			foreach (GameObject g in targets.ToList())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
					if (!mb.destroyed) Call(mb, name, value, value != null);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float time)
		{
			invokes.Add(new Invocation { owner = mb, method = name, time = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			invokes.RemoveAll(i => i.owner == mb && (name == null || i.method == name));
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { routine = routine, owner = mb, methodName = name };
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == mb && (name == null || c.methodName == name)).ToList())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		static readonly Dictionary<Coroutine, Func<bool>> waits = new Dictionary<Coroutine, Func<bool>>();

		static void Advance(Coroutine co)
		{
			if (co.done || !coroutines.Contains(co)) return;
			if (waits.TryGetValue(co, out Func<bool> ready) && !ready()) return;
			Resume(co);
		}

		static void Resume(Coroutine co)
		{
			waits.Remove(co);
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Errors.Add(e); Debug.LogError(e); more = false; }
			if (!more) { co.done = true; coroutines.Remove(co); return; }
			int frame = Time.frameCount;
			object y = co.routine.Current;
			Func<bool> nextFrame = () => Time.frameCount > frame;
			if (y is WaitForSeconds w) { float until = Time.time + w.seconds; waits[co] = () => Time.time >= until; }
			else if (y is AsyncOperation op) waits[co] = () => op.isDone;
			else if (y is WWW www) waits[co] = () => www.isDone;
			else if (y is Coroutine inner) waits[co] = () => inner.done;
			else if (y is IEnumerator nested) { Coroutine inner2 = StartCoroutine(co.owner, nested, null); waits[co] = () => inner2.done; }
			else waits[co] = nextFrame;
		}
	}
}
