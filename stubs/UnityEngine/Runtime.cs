// Stand-in for the Unity player loop, which does not run here: it keeps the scene's objects and runs
// the life cycle that Unity finds by name (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnDisable, OnDestroy), coroutines, Invoke, Destroy, Instantiate and scene loading. The start
// (start/) drives it: it registers the scenes' builders and runs frames at a fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public sealed class Invocation
	{
		internal readonly string method;
		internal float at;
		internal readonly float repeat;
		internal Invocation(string method, float at, float repeat) { this.method = method; this.at = at; this.repeat = repeat; }
	}

	public static class Runtime
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static List<GameObject> objects = new List<GameObject>();
		static List<GameObject> created = new List<GameObject>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static List<AsyncOperation> loads = new List<AsyncOperation>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int deferred;

		/// <summary>Length of one frame in game seconds.</summary>
		public static float FrameStep = 0.05f;
		public static string ActiveScene { get; private set; }

		/// <summary>Forgets every object, scene and timer, as a new start of the player would.</summary>
		public static void Reset()
		{
			objects.Clear(); created.Clear(); destroys.Clear(); loads.Clear(); scenes.Clear();
			deferred = 0; ActiveScene = null;
			Time.Reset(); Input.Reset(); PlayerPrefs.Reload(); Random.InitState(Environment.TickCount);
		}

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Builds a scene: the builder makes the root objects, their serialized fields are filled, then they wake.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.isAsset && !go.keep) DestroyNow(go);
			Action build;
			if (!scenes.TryGetValue(name, out build)) throw new ArgumentException("no scene " + name);
			ActiveScene = name;
			deferred++;
			int first = objects.Count;
			try
			{
				build();
				foreach (GameObject go in objects.Skip(first).ToArray())
					if (go.transform.parent == null && !go.isAsset) Fill(go);
			}
			finally { deferred--; }
			WakeCreated();
		}

		internal static void QueueLoad(AsyncOperation op) { loads.Add(op); }

		// ---- objects ----
		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (deferred > 0) created.Add(go);
		}

		static bool InScene(GameObject go) { return !go.transform.root.gameObject.isAsset && !go.destroyed; }

		public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(InScene).ToArray(); } }

		internal static void KeepOnLoad(Object obj)
		{
			// DontDestroyOnLoad here marks the root of whatever object it is given, so a child
			// keeps its whole root tree alive across loads. Unity keeps only a root object, or a
			// component on one; for a child, it logs a warning and keeps nothing.
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform)
				foreach (GameObject g in Tree(child.gameObject)) yield return g;
		}

		public static GameObject Find(string path) { return Find(path, false); }
		public static GameObject Find(string path, bool includeInactive)
		{
			string[] parts = path.TrimStart('/').Split('/');
			string rest = string.Join("/", parts.Skip(1));
			foreach (bool rootsOnly in new[] { true, false })
				foreach (GameObject go in objects)
				{
					if (go.destroyed || !InScene(go) || go.name != parts[0] || rootsOnly && go.transform.parent != null) continue;
					Transform t = rest.Length == 0 ? go.transform : go.transform.Find(rest);
					if (t != null && (includeInactive || t.gameObject.activeInHierarchy)) return t.gameObject;
				}
			return null;
		}

		public static string PathOf(GameObject go)
		{
			return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		}

		// ---- the life cycle ----
		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb && deferred == 0 && InScene(c.gameObject) && c.gameObject.activeInHierarchy) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Run(mb, "Awake"); }
			if (mb.enabled && !mb.onEnableDone && mb.gameObject.activeInHierarchy) { mb.onEnableDone = true; Run(mb, "OnEnable"); }
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (!mb.onEnableDone) return;
			mb.onEnableDone = false;
			Run(mb, "OnDisable");
		}

		static void WakeCreated()
		{
			if (deferred > 0) return;
			GameObject[] list = created.ToArray();
			created.Clear();
			foreach (GameObject go in list)
				if (InScene(go) && go.activeInHierarchy)
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Wake(mb);
		}

		internal static void ActivationChanged(GameObject go, bool was)
		{
			if (!InScene(go) || was == go.activeInHierarchy) return;
			foreach (GameObject g in Tree(go).ToArray())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
				{
					if (g.activeInHierarchy) { if (deferred == 0) Wake(mb); }
					else
					{
						Sleep(mb);
						foreach (Coroutine c in mb.coroutines) c.stopped = true;
					}
				}
		}

		internal static void Reparented(GameObject go, bool was) { ActivationChanged(go, was); }

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !InScene(b.gameObject) || !b.gameObject.activeInHierarchy || !mb.awoken) return;
			if (b.enabled) Wake(mb); else Sleep(mb);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.Where(go => !go.destroyed && go.activeInHierarchy && InScene(go))
				.SelectMany(go => go.components.OfType<MonoBehaviour>())
				.Where(mb => mb.enabled && mb.awoken && !mb.destroyed).ToArray();
		}

		/// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, the end of the frame.</summary>
		public static void Frame()
		{
			Time.Advance(FrameStep);
			MonoBehaviour[] live = Live().ToArray();
			foreach (MonoBehaviour mb in live)
				if (!mb.started && Alive(mb))
				{
					mb.started = true;
					if (Run(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
				}
			// FixedUpdate runs exactly once per frame here. Unity runs it zero or more times per
			// frame, following its fixed timestep.
			foreach (MonoBehaviour mb in live) if (Alive(mb)) Run(mb, "FixedUpdate");
			Resume(live, 2);
			foreach (MonoBehaviour mb in live) if (Alive(mb)) Run(mb, "Update");
			Resume(live, 0);
			foreach (MonoBehaviour mb in live) if (Alive(mb)) RunInvokes(mb);
			foreach (MonoBehaviour mb in live) if (Alive(mb)) Run(mb, "LateUpdate");
			Resume(Live().ToArray(), 1);
			EndOfFrame();
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - FrameStep / 2; t += FrameStep) Frame();
		}

		static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static void EndOfFrame()
		{
			// Pending destroys are carried out here, after LateUpdate and after the coroutines
			// waiting for the end of the frame. Unity carries them out after the Update loop but
			// before rendering. So a WaitForEndOfFrame coroutine still finds those objects here,
			// while in Unity they are already gone.
			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
			foreach (AsyncOperation op in loads.ToArray())
			{
				op.progress = Mathf.Min(0.9f, op.progress + 0.1f);
				if (op.progress >= 0.9f && op.allowSceneActivation)
				{
					loads.Remove(op);
					LoadScene(op.scene);
					op.progress = 1f;
					op.isDone = true;
				}
			}
		}

		static void RunInvokes(MonoBehaviour mb)
		{
			foreach (Invocation i in mb.invokes.ToArray())
			{
				if (i.at > Time.time) continue;
				if (i.repeat > 0) i.at += i.repeat; else mb.invokes.Remove(i);
				Run(mb, i.method);
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(routine);
			mb.coroutines.Add(c);
			Advance(mb, c);
			return c;
		}

		// phase 0: after Update, 1: the end of the frame, 2: after FixedUpdate
		static void Resume(MonoBehaviour[] live, int phase)
		{
			foreach (MonoBehaviour mb in live)
			{
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (!c.stopped && !c.done && Alive(mb) && Ready(c, phase)) Advance(mb, c);
				mb.coroutines.RemoveAll(c => c.stopped || c.done);
			}
		}

		static bool Ready(Coroutine c, int phase)
		{
			object w = c.waiting;
			if (w is WaitForEndOfFrame) return phase == 1;
			if (w is WaitForFixedUpdate) return phase == 2;
			if (phase != 0) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt - 1e-4f;
			if (w is Coroutine inner) return inner.done || inner.stopped;
			if (w is AsyncOperation op) return op.isDone;
			if (w is WWW www) return www.isDone;
			if (w is CustomYieldInstruction y) return !y.keepWaiting;
			return true;
		}

		static void Advance(MonoBehaviour mb, Coroutine c)
		{
			c.waiting = null;
			while (c.stack.Count > 0 && !c.stopped)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; return; }
				if (!more) { c.stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is IEnumerator e2 && !(cur is CustomYieldInstruction)) { c.stack.Push(e2); continue; }
				c.waiting = cur;
				if (cur is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
			c.done = true;
		}

		// ---- messages ----
		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(All | BindingFlags.Static).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
			return methods[key] = m;
		}

		/// <summary>Calls a method found by name, as Unity's messages do; its exceptions are thrown on.</summary>
		public static object Call(object target, string name, object value)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { Convert(value, m.GetParameters()[0].ParameterType) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		/// <summary>
		/// A string value is parsed into the parameter's type: an enum, a bool, a number, a
		/// GameObject found by path, or an asset by name. Unity's SendMessage does no such
		/// conversion and passes the value as it is.
		/// </summary>
		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (value is string s)
			{
				if (type.IsEnum) return Enum.Parse(type, s);
				if (type == typeof(bool)) return bool.Parse(s);
				if (typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
				if (type == typeof(GameObject)) return Find(s);
				if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)) return Resources.Load(s, type); // an asset by name
			}
			return value;
		}

		static object Run(MonoBehaviour mb, string name)
		{
			if (Method(mb.GetType(), name) == null) return null;
			try { return Call(mb, name, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				if (Method(mb.GetType(), name) != null)
				{
					any = true;
					try { Call(mb, name, value); }
					catch (Exception e) { Debug.LogException(e); }
				}
			return any;
		}

		// ---- destroy ----
		internal static void Destroy(Object obj, float t)
		{
			if (obj != null) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (GameObject g in Tree(go).Reverse().ToArray()) DestroyOne(g);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb) { Sleep(mb); if (mb.awoken) Run(mb, "OnDestroy"); }
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyOne(GameObject go)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) { Sleep(mb); if (mb.awoken) Run(mb, "OnDestroy"); }
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		// ---- serialized fields: Instantiate's copy and a scene's filling ----
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All))
					if (!f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
						yield return f;
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		internal static Object Clone(Object original, Transform parent)
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			deferred++;
			GameObject copy;
			try
			{
				copy = CloneTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.ToArray())
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
				if (parent != null) copy.transform.SetParent(parent, false);
			}
			finally { deferred--; }
			WakeCreated();
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.m_Active = source.m_Active; go.tag = source.tag; go.layer = source.layer;
			map[source] = go; map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.Attach(go);
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform)
				CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CloneValue(f.GetValue(from), map));
		}

		static object CloneValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList list)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in list) n.Add(CloneValue(o, map));
				return n;
			}
			if (!Serializable(v.GetType())) return v;
			object copy = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, copy, map);
			return copy;
		}

		/// <summary>Fills the serialized fields still null under go, as a loaded scene or prefab holds them.</summary>
		public static void Fill(GameObject go) { Fill(go, 0, new List<Component>()); }

		static void Fill(GameObject go, int depth, List<Component> path)
		{
			if (depth > 8) return;
			deferred++;
			try
			{
				foreach (GameObject g in Tree(go).ToArray())
					foreach (Component c in g.components.ToArray())
						if (!(c is Transform) && !path.Contains(c))
						{
							path.Add(c);
							FillFields(c, g, depth, path);
							path.Remove(c);
						}
			}
			finally { deferred--; }
			WakeCreated();
		}

		static void FillFields(object target, GameObject owner, int depth, List<Component> path)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				object v = f.GetValue(target);
				Type t = f.FieldType;
				if (v is Array a && !(v is string))
				{
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue(i) == null || a.GetValue(i) is Object o && o == null)
							a.SetValue(Made(t.GetElementType(), f.Name + "[" + i + "]", owner, depth, path), i);
				}
				else if (v == null || v is Object o && o == null)
				{
					if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
					else if (typeof(IList).IsAssignableFrom(t)) f.SetValue(target, Activator.CreateInstance(t));
					else f.SetValue(target, Made(t, f.Name, owner, depth, path));
				}
			}
		}

		static object Made(Type t, string name, GameObject owner, int depth, List<Component> path)
		{
			if (t == typeof(string)) return "";
			// In a scene Unity loads, an unassigned GameObject, Transform or component reference
			// stays null. Here a missing one is made instead: a child named after the field is
			// found or created under the owner. A component of a type with a static instance,
			// Instance or _instance of its own type is first looked for in the scene.
			if (t == typeof(GameObject)) return Child(owner, name).gameObject;
			if (t == typeof(Transform)) return Child(owner, name);
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
				Component ancestor = path.FirstOrDefault(c => c.GetType() == t);
				if (ancestor != null) return ancestor;
				if (IsSingleton(t))
				{
					Component one = objects.Where(InScene).Select(g => g.GetComponent(t)).FirstOrDefault(c => c != null);
					if (one != null) return one;
				}
				Transform child = Child(owner, name);
				Component made = child.gameObject.AddComponent(t);
				Fill(child.gameObject, depth + 1, path);
				return made;
			}
			// An unassigned asset reference, which Unity would leave null, becomes a new instance
			// here, named after the field. This happens only when its type is concrete and has a
			// parameterless constructor.
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null) return null;
				Object asset = (Object)Activator.CreateInstance(t);
				asset.name = name;
				return asset;
			}
			if (t.IsClass && Serializable(t) && depth < 8)
			{
				object made = Activator.CreateInstance(t, true);
				FillFields(made, owner, depth + 1, path);
				return made;
			}
			return null;
		}

		static bool IsSingleton(Type t)
		{
			const BindingFlags S = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (string n in new[] { "instance", "Instance", "_instance" })
				if (t.GetField(n, S)?.FieldType == t || t.GetProperty(n, S)?.PropertyType == t) return true;
			return false;
		}

		static Transform Child(GameObject owner, string name)
		{
			Transform existing = owner.transform.Find(name);
			if (existing != null) return existing;
			GameObject go = new GameObject(name);
			go.transform.SetParent(owner.transform, false);
			return go.transform;
		}

		/// <summary>An asset: a placeholder object outside the scene carrying a component, filled as a prefab is.</summary>
		internal static GameObject Asset(string name, Type component)
		{
			GameObject go = new GameObject(name, true);
			if (component != null && component != typeof(GameObject) && component != typeof(Transform)) go.AddComponent(component);
			Fill(go);
			return go;
		}
	}
}
