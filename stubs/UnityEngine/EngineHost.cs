// Stand-in for the Unity player loop: the host's one class (register scene builders, step a frame,
// deliver a tap, send OnApplicationPause, find objects), plus the lifecycle it runs as Unity does:
// Awake on activation (deferred until a scene or a clone is wired), Start before the first Update,
// messages found by name, coroutines, scene loads at the next frame and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
		static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
		static string pendingScene;
		static Vector2? pendingTap;
		static int suppressAwake;
		internal static string activeScene = string.Empty;
		internal static int frameCount;
		internal static double time;
		/// <summary>
		/// Every frame lasts exactly 1/60 s; Unity measures deltaTime from the real time between
		/// frames.
		/// </summary>
		internal const float deltaTime = 1f / 60f;

		#region Host
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void Step()
		{
			frameCount++;
			time += deltaTime;
			if (pendingScene != null) LoadPendingScene();
			if (pendingTap.HasValue)
			{
				Input.Press(pendingTap.Value, frameCount);
				pendingTap = null;
			}
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.started && mb.enabled && mb.go.activeInHierarchy)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			}
			// Physics steps once per frame by that delta and no FixedUpdate is sent; Unity steps
			// physics on its fixed timestep, zero or more times a frame, sending FixedUpdate
			// before each step.
			Physics2D.Simulate(deltaTime);
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				// Only Update is sent; Unity also sends LateUpdate once every Update has run,
				// which nothing here does.
				if (mb != null && mb.started && mb.enabled && mb.go.activeInHierarchy) Send(mb, "Update");
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if (frameCount >= co.resumeFrame && time >= co.resumeTime - 1e-6 && (co.waitUntil == null || co.waitUntil())) Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
			components.RemoveAll(c => c.destroyed);
			objects.RemoveAll(g => g.destroyed);
		}

		public static void Tap(Vector2 screenPosition) { pendingTap = screenPosition; }

		public static void SendApplicationPause(bool paused)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && c.go.activeInHierarchy) Send(c, "OnApplicationPause", paused);
		}

		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed).ToArray(); } }

		public static GameObject Find(string nameOrPath)
		{
			bool path = nameOrPath.Contains("/");
			foreach (GameObject g in objects)
				if (!g.destroyed && (path ? PathOf(g) == nameOrPath : g.name == nameOrPath)) return g;
			return null;
		}

		public static string PathOf(GameObject go)
		{
			Transform p = go.transform.parent;
			return (object)p == null ? go.name : PathOf(p.gameObject) + "/" + go.name;
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && (object)g.transform.parent == null) DestroyObject(g);
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			pendingAwake.Clear();
			pendingOps.Clear();
			pendingScene = null;
			pendingTap = null;
			suppressAwake = 0;
			activeScene = string.Empty;
			frameCount = 0;
			time = 0;
			Input.Press(Vector2.zero, -1);
			Physics2D.Clear();
		}
		#endregion

		#region Scenes
		internal static AsyncOperation RequestScene(string name)
		{
			pendingScene = name;
			AsyncOperation op = new AsyncOperation();
			pendingOps.Add(op);
			return op;
		}

		static void LoadPendingScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && (object)g.transform.parent == null && !g.keepOnLoad) DestroyObject(g);
			Action build;
			if (scenes.TryGetValue(name, out build))
			{
				activeScene = name;
				suppressAwake++;
				try { build(); }
				catch (Exception e) { Debug.LogException(e); }
				finally { suppressAwake--; }
				FlushAwake();
			}
			else
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered under that name.");
			}
			foreach (AsyncOperation op in pendingOps) op.Done();
			pendingOps.Clear();
		}
		#endregion

		#region Lifecycle
		internal static void ComponentAdded(Component c)
		{
			components.Add(c);
			if (suppressAwake > 0) pendingAwake.Add(c);
			else if (c.go.activeInHierarchy) Awake(c);
		}

		static void Awake(Component c)
		{
			c.awoken = true;
			if (c is MonoBehaviour) Send(c, "Awake");
		}

		static void FlushAwake()
		{
			while (pendingAwake.Count > 0)
			{
				Component[] list = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (Component c in list)
					if (!c.destroyed && !c.awoken && c.go.activeInHierarchy) Awake(c);
			}
		}

		static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform t in list[i].transform.children) list.Add(t.gameObject);
			return list;
		}

		internal static void ActivationChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now) return;
			List<GameObject> sub = Subtree(go);
			// Only Awake is sent on activation, and nothing on deactivation; Unity also sends
			// OnEnable and OnDisable to enabled behaviours.
			if (now)
			{
				foreach (GameObject g in sub)
				{
					if (!g.activeInHierarchy) continue;
					foreach (Component c in g.components.ToArray())
					{
						if (c.awoken || c.destroyed) continue;
						if (suppressAwake > 0) { if (!pendingAwake.Contains(c)) pendingAwake.Add(c); }
						else Awake(c);
					}
				}
			}
			else
			{
				foreach (Coroutine co in coroutines)
					if (sub.Contains(co.owner.go)) co.done = true;
			}
		}

		internal static void DestroyObject(GameObject go)
		{
			if (go.destroyed) return;
			List<GameObject> sub = Subtree(go);
			Transform p = go.transform.parent;
			if ((object)p != null) p.children.Remove(go.transform);
			// Objects are only marked destroyed, with no OnDisable or OnDestroy sent; Unity sends
			// both when it destroys an object.
			foreach (GameObject g in sub)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			foreach (Coroutine co in coroutines)
				if (co.owner.destroyed) co.done = true;
		}

		internal static void Send(Component target, string message, params object[] args)
		{
			Type type = target.GetType();
			(Type, string, int) key = (type, message, args.Length);
			MethodInfo method;
			if (!messages.TryGetValue(key, out method))
			{
				for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
				messages[key] = method;
			}
			if (method == null) return;
			try { method.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static void SendToObject(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Send(c, message, arg);
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner };
			co.routines.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.routines.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!moved)
				{
					co.routines.Pop();
					if (co.routines.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				co.waitUntil = null;
				co.resumeTime = 0;
				co.resumeFrame = frameCount + 1;
				if (y is WaitForSeconds) co.resumeTime = (float)(time + ((WaitForSeconds)y).seconds);
				else if (y is IEnumerator) { co.routines.Push((IEnumerator)y); continue; }
				else if (y is Coroutine) { Coroutine other = (Coroutine)y; co.waitUntil = () => other.done; }
				else if (y is AsyncOperation) { AsyncOperation op = (AsyncOperation)y; co.waitUntil = () => op.isDone; }
				return;
			}
		}
		#endregion

		#region Instantiate
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Anything that is neither a GameObject nor a Component comes back as it is; Unity's
			// Instantiate copies any Object, such as a ScriptableObject.
			if (source == null) return original;
			List<KeyValuePair<Object, Object>> pairs = new List<KeyValuePair<Object, Object>>();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			suppressAwake++;
			try
			{
				copy = CloneTree(source, null, map, pairs);
				copy.objectName = source.objectName + "(Clone)";
				foreach (KeyValuePair<Object, Object> p in pairs)
					if (!(p.Key is Transform)) CopyFields(p.Key, p.Value, map, 0);
			}
			finally { suppressAwake--; }
			if (suppressAwake == 0) FlushAwake();
			return original is GameObject ? copy : map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Object, Object>> pairs)
		{
			GameObject g = new GameObject(src.objectName, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			g.tag = src.tag;
			g.active = src.activeSelf;
			Transform t = g.transform, st = src.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (st is RectTransform) CopyFields(st, t, map, 0);
			if ((object)parent != null) { t.parentField = parent; parent.children.Add(t); }
			map[src] = g;
			map[st] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = g.AddComponent(c.GetType());
				map[c] = n;
				pairs.Add(new KeyValuePair<Object, Object>(c, n));
			}
			foreach (Transform child in st.children) CloneTree(child.gameObject, t, map, pairs);
			return g;
		}

		static readonly object Skip = new object();

		static bool IsEngineType(Type t)
		{
			return t.Namespace != null && t.Namespace.StartsWith("UnityEngine") && t.Assembly == typeof(Object).Assembly && t.Name != "MWLocalizeText";
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object) && t != typeof(Transform); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly && !engine) continue;
					if (!engine && !((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false))) continue;
					object v = CloneValue(f.GetValue(src), f.FieldType, map, depth);
					if (v != Skip) f.SetValue(dst, v);
				}
			}
		}

		static object CloneValue(object v, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type vt = v.GetType();
			if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType) return v;
			UnityEventBase ev = v as UnityEventBase;
			if (ev != null) return ev.CloneRemapped(map);
			if (v is Delegate || depth > 8) return Skip;
			if (vt.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e = CloneValue(a.GetValue(i), vt.GetElementType(), map, depth + 1);
					if (e == Skip) return Skip;
					n.SetValue(e, i);
				}
				return n;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)v, n = (IList)Activator.CreateInstance(vt);
				foreach (object item in l)
				{
					object e = CloneValue(item, vt.GetGenericArguments()[0], map, depth + 1);
					if (e == Skip) return Skip;
					n.Add(e);
				}
				return n;
			}
			if (vt.Assembly == typeof(Object).Assembly && vt.IsDefined(typeof(SerializableAttribute), false))
			{
				object n = Activator.CreateInstance(vt, true);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return Skip;
		}
		#endregion
	}
}
