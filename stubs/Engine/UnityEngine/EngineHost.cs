// Stand-in for the Unity engine's player loop: scenes, message calls by name, lifecycle, coroutines, invokes, frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The engine's part: the host registers scenes and prefabs here, loads the first scene and steps frames.</summary>
	public static partial class EngineHost
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int suspend;
		static string pendingLevel;
		static float fixedAccumulator;

		/// <summary>Called with every log line (Debug.Log and errors); the host prints them.</summary>
		public static Action<string> Log = Console.WriteLine;
		/// <summary>Runs once per physics step after FixedUpdate (2D physics, tweens that need it).</summary>
		public static event Action FixedStep;
		/// <summary>Runs once per frame after Update and the coroutines (plug-in stand-ins such as iTween).</summary>
		public static event Action FrameStep;

		public static string SceneName { get; private set; } = "";
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static IEnumerable<GameObject> SceneObjects { get { return Objects.ToArray(); } }

		/// <summary>Forgets every object, scene and timer: a clean engine for the next run.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects.ToArray()) DestroyNow(go);
			Objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
			pendingLevel = null; SceneName = ""; fixedAccumulator = 0;
			Time.Reset(); Input.Reset(); Resources.Reset(); Application.Reset(); GUI.Clear();
			FixedStep = null; FrameStep = null;
		}

		/// <summary>Makes a scene object an asset (prefab): out of the scene, never updated, only cloned.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (GameObject g in Subtree(go)) { g.isAsset = true; Objects.Remove(g); }
			return go;
		}

		/// <summary>Builds objects without running their messages, as a scene file's contents are made before Awake.</summary>
		public static void Build(Action build) { suspend++; try { build(); } finally { suspend--; } }

		internal static void Register(GameObject go) { Objects.Add(go); }

		public static void LoadLevel(string name) { pendingLevel = name; }

		public static void LoadSceneNow(string name)
		{
			pendingLevel = null;
			if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject go in Objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed) DestroyNow(go);
			int first = Objects.Count;
			SceneName = name;
			Build(build);
			List<GameObject> made = Objects.GetRange(first, Objects.Count - first);
			foreach (GameObject go in made) Wake(go.components);
		}

		static void Wake(IEnumerable<Component> comps)
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (Component c in comps) if (c is Behaviour b) list.Add(b);
			foreach (Behaviour b in list)
			{
				if (b.destroyed || !b.go.activeInHierarchy) continue;
				if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
				if (b.enabledFlag && !b.destroyed && b.go.activeInHierarchy) Call(b, "OnEnable");
			}
		}

		internal static void Added(Component c)
		{
			if (suspend > 0 || !(c is Behaviour) || !c.go.activeInHierarchy) return;
			Wake(new[] { c });
		}

		internal static List<Behaviour> LiveBehaviours(GameObject root)
		{
			List<Behaviour> list = new List<Behaviour>();
			// While a scene is built, ActiveChanged sends nothing, so nothing is collected.
			if (root == null || suspend > 0) return list;
			foreach (GameObject g in Subtree(root))
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is Behaviour b && b.awoken && !b.destroyed) list.Add(b);
			return list;
		}

		internal static void ActiveChanged(GameObject root, List<Behaviour> before)
		{
			if (suspend > 0 || root == null || root.isAsset) return;
			foreach (Behaviour b in before)
				if (!b.go.activeInHierarchy)
				{
					if (b.enabledFlag) Call(b, "OnDisable");
					StopCoroutines(b as MonoBehaviour, null);
				}
			List<Component> wake = new List<Component>();
			foreach (GameObject g in Subtree(root))
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is Behaviour b && (!b.awoken || !before.Contains(b))) wake.Add(c);
			Wake(wake);
		}

		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform c in list[i].transform.children) list.Add(c.gameObject);
			return list;
		}

		// ---- Instantiate: a deep clone of the object and its children, references inside it remapped ----
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy;
			suspend++;
			try
			{
				copy = CloneTree(srcRoot, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
				if (pos.HasValue) copy.transform.position = pos.Value;
				if (rot.HasValue) copy.transform.rotation = rot.Value;
			}
			finally { suspend--; }
			List<Component> all = new List<Component>();
			foreach (GameObject g in Subtree(copy)) all.AddRange(g.components);
			Wake(all);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			// Unity gives the top-level clone its original's name with a (Clone) suffix. Here the
			// root and every child keep exactly the source names.
			GameObject dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			dst.activeFlag = src.activeFlag;
			map[src] = dst;
			map[src.transform] = dst.transform;
			Transform t = dst.transform;
			if (parent != null) { t.SetParent(parent, false); }
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			for (int i = 1; i < src.components.Count; i++)
			{
				Component sc = src.components[i];
				Component dc = dst.AddComponentInternal(sc.GetType());
				if (sc is Behaviour sb) ((Behaviour)dc).enabledFlag = sb.enabledFlag;
				map[sc] = dc;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, t, map);
			return dst;
		}

		static readonly Assembly engineAssembly = typeof(Object).Assembly;
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Unity copies public fields and private fields marked SerializeField, of
					// serializable types only. Here a private field of a script outside the engine
					// assembly is never copied, even with SerializeField, and keeps the clone's
					// initial value, while every public field is copied whatever its type.
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!f.IsPublic && t.Assembly != engineAssembly) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array c = (Array)a.Clone();
				for (int i = 0; i < c.Length; i++) if (c.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) c.SetValue(me, i);
				return c;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				IList c = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) c.Add(CopyValue(e, map));
				return c;
			}
			// Any other reference, such as a plain class instance or a dictionary, ends up shared
			// by the original and the clone. Unity's serializer instead gives the clone its own
			// copy of a serializable plain class and skips types it cannot serialize.
			return v;
		}

		// ---- Destroy ----
		internal static void QueueDestroy(Object obj) { if (obj != null && !destroyQueue.Contains(obj)) destroyQueue.Add(obj); }

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = Subtree(go);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray()) EndBehaviour(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
					Objects.Remove(g);
				}
			}
			else if (obj is Component c && !(c is Transform))
			{
				EndBehaviour(c);
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void EndBehaviour(Component c)
		{
			if (!(c is Behaviour b) || b.destroyed) return;
			if (b.awoken && b.enabledFlag && b.go.activeInHierarchy) Call(b, "OnDisable");
			if (b.awoken) Call(b, "OnDestroy");
			StopCoroutines(b as MonoBehaviour, null);
			CancelInvoke(b as MonoBehaviour, null);
		}

		// ---- messages by name ----
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
			methods[key] = found;
			return found;
		}

		internal static object ConvertArg(object value, Type to)
		{
			if (value == null || to.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(to)) return Convert.ChangeType(value, to);
			return value;
		}

		/// <summary>Calls a message (no argument) on a behaviour, logging an exception the way the engine does.</summary>
		public static void Call(Behaviour b, string message) { Invoke(b, message, null, false); }

		internal static bool Invoke(Behaviour b, string name, object value, bool withArg)
		{
			MethodInfo m = null;
			object[] args = null;
			if (withArg && value != null) m = FindMethod(b.GetType(), name, 1);
			if (m != null) args = new[] { ConvertArg(value, m.GetParameters()[0].ParameterType) };
			else
			{
				m = FindMethod(b.GetType(), name, 0);
				if (m == null && withArg)
				{
					m = FindMethod(b.GetType(), name, 1);
					if (m != null) args = new object[] { null };
				}
			}
			if (m == null) return false;
			CallPublic(b, m, args);
			return true;
		}

		/// <summary>Calls a method of a component as the engine does (a message, or a button's onClick), starting a returned coroutine and logging an exception.</summary>
		public static void CallPublic(Component target, MethodInfo method, object[] args)
		{
			try
			{
				object r = method.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
			}
			catch (TargetInvocationException ex) { Debug.LogError(ex.InnerException.GetType().Name + ": " + ex.InnerException.Message + " (" + target.GetType().Name + "." + method.Name + ")\n" + ex.InnerException.StackTrace); }
		}

		// ---- coroutines and invokes ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, name = name };
			if (routine == null) { co.done = true; return co; }
			co.stack.Push(routine);
			Advance(co, true);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			if (owner == null) return;
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner && (name == null || co.name == name)) co.done = true;
		}

		static bool Waiting(Coroutine co)
		{
			object w = co.waitFor;
			if (w == null) return Time.frameCount <= co.yieldFrame;
			if (w is WaitForSeconds s) return Time.time < co.resumeAt;
			if (w is Coroutine c) return !c.done;
			if (w is IYieldWait y) return y.keepWaiting;
			return Time.frameCount <= co.yieldFrame;
		}

		static void Advance(Coroutine co, bool force)
		{
			try
			{
				while (!co.done)
				{
					if (!force && Waiting(co)) return;
					force = false;
					IEnumerator top = co.stack.Peek();
					if (top.MoveNext())
					{
						object cur = top.Current;
						if (cur is IEnumerator nested) { co.stack.Push(nested); force = true; continue; }
						co.waitFor = cur;
						co.yieldFrame = Time.frameCount;
						if (cur is WaitForSeconds s) co.resumeAt = Time.time + s.seconds;
						return;
					}
					co.stack.Pop();
					co.waitFor = null;
					if (co.stack.Count == 0) co.done = true;
					else force = true;
				}
			}
			catch (Exception ex)
			{
				co.done = true;
				Debug.LogError(ex.GetType().Name + ": " + ex.Message + " (coroutine " + co.owner?.GetType().Name + ")\n" + ex.StackTrace);
			}
		}

		class InvokeEntry { public MonoBehaviour owner; public string name; public float next, rate; }

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, name = name, next = Time.time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			if (owner == null) return;
			invokes.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name));
		}

		// ---- the frame ----
		static IEnumerable<Behaviour> Live()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject g in Objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is Behaviour b && b.awoken && b.enabledFlag && !b.destroyed) list.Add(b);
			return list;
		}

		internal static bool IsLive(Behaviour b) { return !b.destroyed && b.enabledFlag && b.go.activeInHierarchy; }

		/// <summary>Runs one frame of dt seconds: FixedUpdate steps, Start, Update, coroutines, LateUpdate, OnGUI, then destroys and level loads.</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			fixedAccumulator += dt;
			while (fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				// Unity calls Start before a script's first FixedUpdate. Here a behaviour awoken
				// since the last frame can get FixedUpdate in these steps before its Start runs
				// below.
				foreach (Behaviour b in Live()) if (IsLive(b)) Call(b, "FixedUpdate");
				FixedStep?.Invoke();
			}
			foreach (Behaviour b in Live())
				if (!b.started && IsLive(b)) { b.started = true; Call(b, "Start"); }
			foreach (Behaviour b in Live()) if (b.started && IsLive(b)) Call(b, "Update");

			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.owner.destroyed) { invokes.Remove(e); continue; }
				if (Time.time < e.next || !e.owner.gameObject.activeInHierarchy) continue;
				if (e.rate < 0) invokes.Remove(e); else e.next += Math.Max(e.rate, 0.0001f);
				Invoke(e.owner, e.name, null, false);
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner != null && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)) co.done = true;
				Advance(co, false);
			}
			coroutines.RemoveAll(c => c.done);
			FrameStep?.Invoke();

			foreach (Behaviour b in Live()) if (b.started && IsLive(b)) Call(b, "LateUpdate");
			// Unity calls OnGUI several times a frame, once per event, including Layout and
			// Repaint. Here each live behaviour gets one call per frame, always with a Repaint
			// event, so input events never reach OnGUI.
			Event.current = new Event { type = EventType.Repaint };
			GUI.Clear();
			foreach (Behaviour b in Live()) if (b.started && IsLive(b)) Call(b, "OnGUI");
			Event.current = null;
			Input.EndFrame();

			while (destroyQueue.Count > 0)
			{
				Object[] list = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (pendingLevel != null) LoadSceneNow(pendingLevel);
		}
	}

	/// <summary>What a coroutine can wait on besides the engine's own instructions (WWW, AsyncOperation).</summary>
	public interface IYieldWait { bool keepWaiting { get; } }

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal bool done;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int yieldFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
