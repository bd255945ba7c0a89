// Stand-in for the game engine: the host API (namespace StandIn) that plays the engine's part:
// scenes, frame steps, lifecycle messages, Invoke, coroutines, Instantiate copies and end-of-frame destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Host
	{
		public static float frameLength = 0.02f;  // seconds per frame, unscaled
		public static string activeScene;
		public static bool quitRequested;          // set by Application.Quit
		/// <summary>Every error line logged by the stand-in (exceptions in messages, failed invokes...).</summary>
		public static readonly List<string> errors = new List<string>();

		internal static double now;               // scaled time (Time.time)
		static int frame;
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static object pendingLoad;                // string or int, loaded at the start of the next Step
		static int hold;                          // > 0: lifecycle messages wait (scene build, copying)
		static bool building;

		static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Inv> invokes = new List<Inv>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal static readonly List<Touch> touches = new List<Touch>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly List<Touch> nextTouches = new List<Touch>();
		static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();

		class Inv { public MonoBehaviour target; public string method; public double due; public float rate; }

		// ---------- scenes ----------

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneNames.Add(name);
			scenes[name] = build;
		}

		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear();
			sceneNames.Clear(); scenes.Clear();
			touches.Clear(); keys.Clear(); nextTouches.Clear(); nextKeys.Clear();
			now = 0; frame = 0; Time.timeScale = 1f;
			pendingLoad = null; activeScene = null; quitRequested = false; hold = 0; building = false;
			errors.Clear();
			PlugIns.Reset();
		}

		public static void LoadScene(int index)
		{
			if (index < 0 || index >= sceneNames.Count) { Error("Scene with build index " + index + " couldn't be loaded"); return; }
			LoadScene(sceneNames[index]);
		}

		public static void LoadScene(string name)
		{
			if (name == null || !scenes.TryGetValue(name, out Action build)) { Error("Scene '" + name + "' couldn't be loaded"); return; }
			// Every root object still alive is destroyed here, and nothing is kept across the
			// load, unlike Unity, where objects marked with DontDestroyOnLoad survive a
			// single-mode scene load.
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear();
			activeScene = name;
			building = true; hold++;
			try { build(); }
			finally { hold--; building = false; }
			// Messages held during the build: Awake to every active behaviour, then OnEnable, in creation order.
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy) { mb.awoken = true; Send(mb, "Awake"); }
			foreach (MonoBehaviour mb in behaviours.ToArray()) UpdateState(mb);
		}

		internal static void QueueLoad(object sceneNameOrIndex) { pendingLoad = sceneNameOrIndex; }

		// ---------- frames ----------

		public static void Step()
		{
			frame++;
			if (pendingLoad != null)
			{
				object load = pendingLoad; pendingLoad = null;
				if (load is int i) LoadScene(i); else LoadScene((string)load);
			}
			touches.Clear(); touches.AddRange(nextTouches); nextTouches.Clear();
			keys.Clear(); keys.UnionWith(nextKeys); nextKeys.Clear();

			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour mb in list)
				if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
			foreach (MonoBehaviour mb in list)
				if (mb.live && mb.started && !mb.destroyed) Send(mb, "Update");

			now += Time.deltaTime;
			FireInvokes();
			ResumeCoroutines();
			while (pendingDestroy.Count > 0)
			{
				Object[] doomed = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in doomed) DestroyNow(o);
			}
			touches.Clear(); keys.Clear();
		}

		public static void Wait(float seconds)
		{
			double passed = 0;
			while (passed < seconds - 1e-6)
			{
				float scale = Time.timeScale;
				Step();
				passed += scale > 0f ? frameLength * scale : frameLength;
			}
		}

		// ---------- input, objects ----------

		public static void SetTouch(Vector2 position, TouchPhase phase)
		{
			nextTouches.Clear();
			nextTouches.Add(new Touch { position = position, phase = phase });
		}
		public static void PressKey(KeyCode key) { nextKeys.Add(key); }

		// A click on a UI button runs its onClick calls; an exception is logged as the engine's event system does.
		public static void Click(UnityEngine.UI.Button button)
		{
			try { button.onClick.Invoke(); }
			catch (TargetInvocationException e) { Exception(e.InnerException ?? e, button.name + " onClick"); }
		}

		public static void MakePrefab(GameObject go) { go.template = true; Refresh(go); }

		public static List<GameObject> Objects() => objects.FindAll(go => !go.destroyed && !go.InTemplate);

		public static T Find<T>() where T : Component
		{
			foreach (GameObject go in objects)
				if (!go.destroyed && go.activeInHierarchy)
				{
					T c = go.GetComponent<T>();
					if (c != null) return c;
				}
			return null;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		// ---------- lifecycle messages ----------

		// Brings a behaviour's messages up to date with its object's activity and its enabled flag.
		internal static void UpdateState(MonoBehaviour mb)
		{
			if (hold > 0 || mb.destroyed || mb.gameObject == null) return;
			if (!mb.gameObject.activeInHierarchy)
			{
				coroutines.RemoveAll(c => c.owner == mb);
				if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
				if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			}
			if (mb.enabled && !mb.live) { mb.live = true; Send(mb, "OnEnable"); }
			else if (!mb.enabled && mb.live) { mb.live = false; Send(mb, "OnDisable"); }
		}

		// After an activity change: every behaviour of the object and its children, parents first.
		internal static void Refresh(GameObject root)
		{
			if (hold > 0) return;
			foreach (GameObject go in Subtree(root))
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.gameObject == go) UpdateState(mb);
		}

		static List<GameObject> Subtree(GameObject root)
		{
			var list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list[i].transform.children) list.Add(child.gameObject);
			return list;
		}

		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

		// A parameterless method by name, private ones too, declared on the type or a base class.
		static MethodInfo FindMethod(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null) break;
			}
			methodCache[(type, name)] = found;
			return found;
		}

		// Sends a message if the behaviour has that method; an exception is logged and the frame goes on, as in the engine.
		static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null) return;
			object result = Call(mb, m);
			// Any message whose method returns an IEnumerator is run as a coroutine here, Awake
			// and Update included, unlike Unity, where Awake and Update cannot act as coroutines.
			if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
		}

		static object Call(MonoBehaviour mb, MethodInfo m)
		{
			try { return m.Invoke(mb, null); }
			catch (TargetInvocationException e) { Exception(e.InnerException ?? e, mb.GetType().Name + "." + m.Name); return null; }
		}

		static void Exception(Exception e, string where)
		{
			string trace = string.Join("\n", Array.FindAll((e.StackTrace ?? "").Split('\n'), l => !l.Contains("System.Reflection") && !l.Contains("InvokeStub")));
			Error(e.GetType().Name + ": " + e.Message + " (in " + where + ")\n" + trace.TrimEnd());
		}

		static void Error(string message) { errors.Add(message); Debug.LogError(message); }

		// ---------- Invoke ----------

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			invokes.Add(new Inv { target = mb, method = method, due = now + time, rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(inv => inv.target == mb && inv.method == method);
		}

		static void FireInvokes()
		{
			var due = new List<Inv>();
			foreach (Inv inv in invokes) if (inv.due <= now + 1e-5) due.Add(inv);
			due.Sort((a, b) => a.due.CompareTo(b.due)); // List.Sort is not stable; ties are rare and harmless here
			foreach (Inv inv in due)
			{
				if (!invokes.Contains(inv)) continue;
				if (inv.rate > 0f) inv.due += inv.rate; else invokes.Remove(inv);
				if (inv.target.destroyed) { invokes.Remove(inv); continue; }
				MethodInfo m = FindMethod(inv.target.GetType(), inv.method);
				if (m == null) { invokes.Remove(inv); Error("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
				Call(inv.target, m);
			}
		}

		// ---------- coroutines ----------

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (mb.destroyed || mb.gameObject == null || !mb.gameObject.activeInHierarchy)
			{
				Error("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			if (routine == null)
			{
				MethodInfo m = FindMethod(mb.GetType(), methodName);
				if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Error("Coroutine '" + methodName + "' couldn't be started!"); return null; }
				routine = Call(mb, m) as IEnumerator;
				if (routine == null) return null;
			}
			var co = new Coroutine { owner = mb, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Advance(co); // runs at once up to the first yield
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, string methodName)
		{
			foreach (Coroutine co in coroutines) if (co.owner == mb && co.methodName == methodName) co.done = true;
			coroutines.RemoveAll(co => co.done);
		}

		internal static void StopCoroutine(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		static void Advance(Coroutine co)
		{
			co.lastFrame = frame;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Exception(e, co.owner.GetType().Name + " coroutine"); more = false; }
			if (!more) { co.done = true; coroutines.Remove(co); return; }
			// Only WaitForSeconds delays the next step here. Any other yielded value resumes on
			// the next frame, including a nested IEnumerator, another Coroutine, WaitForEndOfFrame
			// or a WaitUntil. Unity instead waits for a nested routine to finish, resumes
			// WaitForEndOfFrame late in the same frame and keeps polling a custom yield
			// instruction.
			co.resumeAt = co.routine.Current is WaitForSeconds w ? now + w.seconds : double.NegativeInfinity;
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.lastFrame == frame) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if (now + 1e-5 < co.resumeAt) continue;
				Advance(co);
			}
		}

		// ---------- destroy ----------

		internal static void QueueDestroy(Object obj) { if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj); }

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject root)
			{
				List<GameObject> all = Subtree(root);
				foreach (GameObject go in all)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && mb.live) { mb.live = false; Send(mb, "OnDisable"); }
				foreach (GameObject go in all)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
				root.transform.SetParentRaw(null);
				foreach (GameObject go in all)
				{
					go.destroyed = true;
					foreach (Component c in go.components) Forget(c);
					objects.Remove(go);
				}
			}
			else if (obj is Transform) Error("Destroying the transform component is not permitted.");
			else if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb)
				{
					if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
					if (mb.awoken) Send(mb, "OnDestroy");
				}
				comp.gameObject?.components.Remove(comp);
				Forget(comp);
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				behaviours.Remove(mb);
				invokes.RemoveAll(i => i.target == mb);
				coroutines.RemoveAll(co => co.owner == mb);
			}
		}

		// ---------- Instantiate ----------

		internal static Object Clone(Object original, Transform parent, bool posed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object asset = original.ShallowCopy();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			hold++;
			GameObject copy;
			try
			{
				copy = CopyTree(src, map);
				foreach (var pair in map)
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
				copy.name = src.name + "(Clone)";
				Transform t = copy.transform;
				if (parent != null)
				{
					t.SetParentRaw(parent);
					// With a parent, the position and rotation arguments are ignored even when
					// posed is true, and the copy keeps the source's local pose. Unity's
					// Instantiate with position, rotation and parent places the copy at that world
					// pose instead.
					t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation;
				}
				else
				{
					t.localPosition = posed ? position : src.transform.position;
					t.localRotation = posed ? rotation : src.transform.rotation;
				}
			}
			finally { hold--; }
			Refresh(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag };
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true); // field initializers run
				go.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children)
				((GameObject)CopyTree(child.gameObject, map)).transform.SetParentRaw(go.transform);
			return go;
		}

		// Public and [SerializeField] instance fields, as the engine serializes them.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		// Objects inside the copied hierarchy are remapped to their copies; arrays and lists are new ones.
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object m) ? m : o;
				case Array a:
					var arr = (Array)a.Clone();
					if (!a.GetType().GetElementType().IsValueType)
						for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(arr.GetValue(i), map), i);
					return arr;
				case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list) nl.Add(CopyValue(item, map));
					return nl;
				// Any other reference is shared, not copied, so a plain class in a field ends up
				// as the same instance in both objects, and a Dictionary is carried over too.
				// Unity instead makes the copy's own instance of a [Serializable] class field and
				// does not carry over a Dictionary field at all.
				default: return value;
			}
		}
	}
}
