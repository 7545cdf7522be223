// Stand-in for the Unity engine: Engine, the host's own API (scenes, prefabs, frames) and the object/life-cycle core
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		class Op { public AsyncOperation op; public string scene; public bool unload; public LoadSceneMode mode; public int frame; }

		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<SceneData> scenes = new List<SceneData>();
		internal static SceneData activeScene, keptScene;
		static SceneData building;
		static List<GameObject> built;
		static int buildingPrefab;
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static List<Coroutine> routines = new List<Coroutine>();
		static List<Op> ops = new List<Op>();
		static List<Object> toDestroy = new List<Object>();
		static List<KeyValuePair<Object, float>> timedDestroy = new List<KeyValuePair<Object, float>>();
		static bool quitSent;

		public static bool QuitRequested { get; internal set; }
		public static int LoggedErrors { get; internal set; }
		public static event Action<Animator, string> AnimatorTriggered;
		internal static void RaiseTriggered(Animator a, string trigger) { if (AnimatorTriggered != null) AnimatorTriggered(a, trigger); }

		public static void RegisterScene(string sceneName, Action build) { sceneBuilders[sceneName] = build; }
		public static void RegisterPrefab(string name, Func<GameObject> build) { prefabBuilders[name] = build; prefabs.Remove(name); }
		public static void LoadFirstScene(string sceneName) { DoLoad(sceneName, LoadSceneMode.Single); }

		public static void Frame(float deltaTime = 1f / 60f)
		{
			Time.frameCount++;
			Time.unscaledTime += deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			RunStarts();
			// Fixed steps catch up with all of the frame's scaled time, with no cap like Unity's
			// Time.maximumDeltaTime, so one long Frame fires FixedUpdate once for every fixed step
			// it spans.
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Broadcast("FixedUpdate", true);
			}
			Broadcast("Update", true);
			RunRoutines();
			Broadcast("LateUpdate", true);
			RunOps();
			RunDestroys();
		}

		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
			}
			objects = new List<GameObject>();
			scenes = new List<SceneData>();
			activeScene = keptScene = building = null;
			built = null;
			buildingPrefab = 0;
			prefabs.Clear();
			behaviours = new List<MonoBehaviour>();
			pendingStart = new List<MonoBehaviour>();
			routines = new List<Coroutine>();
			ops = new List<Op>();
			toDestroy = new List<Object>();
			timedDestroy = new List<KeyValuePair<Object, float>>();
			QuitRequested = quitSent = false;
			LoggedErrors = 0;
			Time.Clear();
			Input.Clear();
			Cursor.visible = true;
			InControl.InputManager.Clear();
		}

		internal static void Safe(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
		}

		// objects and scenes
		internal static void OnCreate(GameObject g)
		{
			if (buildingPrefab > 0) g.template = true;
			else if (building != null) { g.sceneData = building; g.pending = true; built.Add(g); }
			else g.sceneData = activeScene;
			objects.Add(g);
		}

		internal static GameObject[] Objects()
		{
			List<GameObject> l = new List<GameObject>(objects.Count);
			foreach (GameObject g in objects) if (!g.destroyed && !g.template) l.Add(g);
			return l.ToArray();
		}

		internal static void Adopt(GameObject g, SceneData s, bool template)
		{
			g.sceneData = template ? null : s;
			g.template = template;
			foreach (Transform c in g.transform.children) Adopt(c.go, s, template);
		}

		internal static void KeepOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if (g == null || g.template) return;
			// A child object carries its whole root tree into the kept scene; Unity's
			// DontDestroyOnLoad only works on root objects and warns for others.
			g = g.transform.root.gameObject;
			if (keptScene == null) keptScene = new SceneData("DontDestroyOnLoad");
			Adopt(g, keptScene, false);
		}

		internal static Object[] FindObjects(Type type, bool all)
		{
			List<Object> l = new List<Object>();
			foreach (GameObject g in objects)
			{
				if (g.destroyed || (!all && (g.template || !g.activeInHierarchy))) continue;
				if (type.IsInstanceOfType(g)) l.Add(g);
				foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
			}
			Object[] a = (Object[])Array.CreateInstance(type, l.Count);
			for (int i = 0; i < a.Length; i++) a[i] = l[i];
			return a;
		}

		internal static Object LoadResource(string path)
		{
			GameObject g;
			if (prefabs.TryGetValue(path, out g) && g != null) return g;
			Func<GameObject> build;
			if (!prefabBuilders.TryGetValue(path, out build)) return null;
			buildingPrefab++;
			try { g = build(); }
			finally { buildingPrefab--; }
			if (g != null) Adopt(g, null, true);
			prefabs[path] = g;
			return g;
		}

		// life cycle
		static MethodInfo Find(Type t, string name, int args)
		{
			string key = t.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type x = t; x != null && x != typeof(MonoBehaviour) && m == null; x = x.BaseType)
				foreach (MethodInfo c in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (c.Name == name && c.GetParameters().Length == args) { m = c; break; }
			methods[key] = m;
			return m;
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, 0);
			// The return value is dropped, so a Start or other message written as an IEnumerator
			// only creates its enumerator and never runs its body, whereas Unity runs such a Start
			// as a coroutine.
			if (m != null) Safe(() => m.Invoke(mb, null));
		}

		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Find(mb.GetType(), name, 1);
			if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
			{
				Safe(() => m.Invoke(mb, new object[] { value }));
				return true;
			}
			m = Find(mb.GetType(), name, 0);
			if (m == null) return false;
			Safe(() => m.Invoke(mb, null));
			return true;
		}

		static void Broadcast(string name, bool startedOnly)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.onEnabled && !mb.destroyed && (mb.started || !startedOnly)) Call(mb, name);
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.go == null || mb.destroyed) return;
			bool live = mb.go.IsLive && mb.go.activeInHierarchy;
			if (live && !mb.awoken)
			{
				mb.awoken = true;
				behaviours.Add(mb);
				Call(mb, "Awake");
				if (mb.destroyed || mb.go.destroyed) return;
				live = mb.go.IsLive && mb.go.activeInHierarchy;
			}
			bool want = live && mb.enabled;
			if (want && !mb.onEnabled)
			{
				mb.onEnabled = true;
				if (!mb.started) pendingStart.Add(mb);
				Call(mb, "OnEnable");
			}
			else if (!want && mb.onEnabled)
			{
				mb.onEnabled = false;
				Call(mb, "OnDisable");
			}
			if (!live) StopRoutines(mb, null, null);
		}

		internal static void RefreshTree(GameObject g)
		{
			if (g.destroyed || g.template || g.pending) return;
			foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
			foreach (Transform t in g.transform.children.ToArray()) RefreshTree(t.go);
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				MonoBehaviour[] now = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour mb in now)
				{
					if (mb.destroyed || mb.started || !mb.onEnabled) continue;
					mb.started = true;
					Call(mb, "Start");
				}
			}
		}

		internal static void QuitAll()
		{
			QuitRequested = true;
			if (quitSent) return;
			quitSent = true;
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed) Call(mb, "OnApplicationQuit");
		}

		// coroutines
		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e)
		{
			Coroutine co = new Coroutine { owner = mb, root = e };
			co.stack.Push(e);
			routines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.steppedFrame = Time.frameCount;
			co.wait = null;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved = false;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.wait = y;
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			object w = co.wait;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is WaitUntil) return ((WaitUntil)w).predicate();
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			// Any other yield, null included, resumes at the next frame's coroutine pass after
			// Update, so a yield that Unity resumes elsewhere in the frame, such as
			// WaitForFixedUpdate, lands after Update here.
			return true;
		}

		static void RunRoutines()
		{
			foreach (Coroutine co in routines.ToArray())
			{
				if (!co.done && (co.owner.destroyed || !co.owner.go.activeInHierarchy)) co.done = true;
				if (co.done || co.steppedFrame == Time.frameCount) continue;
				bool ready = false;
				try { ready = Ready(co); }
				catch (Exception e) { Debug.LogException(e); co.done = true; }
				if (ready) Step(co);
			}
			routines.RemoveAll(c => c.done);
		}

		internal static void StopRoutines(MonoBehaviour mb, IEnumerator e, Coroutine c)
		{
			foreach (Coroutine co in routines)
				if (co.owner == (object)mb && (e == null || co.root == e) && (c == null || co == c)) co.done = true;
		}

		// destroy
		internal static void QueueDestroy(Object o, float t)
		{
			if (ReferenceEquals(o, null)) return;
			if (t > 0) timedDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t));
			else if (!toDestroy.Exists(x => ReferenceEquals(x, o))) toDestroy.Add(o);
		}

		static void RunDestroys()
		{
			List<KeyValuePair<Object, float>> due = timedDestroy.FindAll(p => Time.time >= p.Value);
			timedDestroy = timedDestroy.FindAll(p => Time.time < p.Value);
			foreach (KeyValuePair<Object, float> p in due) QueueDestroy(p.Key, 0f);
			while (toDestroy.Count > 0)
			{
				Object[] now = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in now) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is GameObject) { DestroyTree((GameObject)o); return; }
			Component c = o as Component;
			if (c == null) { o.destroyed = true; return; }
			if (c is Transform && c.go != null) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			EndComponent(c);
			if (c.go != null) c.go.components.Remove(c);
		}

		static void EndComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
				StopRoutines(mb, null, null);
				if (mb.awoken) Call(mb, "OnDestroy");
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			if (g.destroyed) return;
			Transform p = g.transform.parentT;
			if (p != null) p.children.Remove(g.transform);
			DestroyParts(g);
		}

		static void DestroyParts(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) if (!c.destroyed) EndComponent(c);
			foreach (Transform t in g.transform.children.ToArray()) DestroyParts(t.go);
			objects.Remove(g);
			g.destroyed = true;
		}

		// instantiate
		internal static Object Clone(Object original, Transform parent, bool place, Vector3 pos, Quaternion rot, bool worldStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				Object copy = (Object)CopyValue(original, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = CloneTree(src, map, pairs);
			root.name = src.name + "(Clone)";
			bool wasPending = root.pending;
			root.pending = true;
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			if (!place && (parent == null || worldStays)) { root.tr.lp = src.transform.position; root.tr.lr = src.transform.rotation; }
			if (parent != null) root.transform.SetParent(parent, worldStays && !place);
			if (place) { root.transform.position = pos; root.transform.rotation = rot; }
			root.pending = wasPending;
			RefreshTree(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag;
			g.layer = src.layer;
			g.hideFlags = src.hideFlags;
			g.activeFlag = src.activeFlag;
			map[src] = g;
			Transform st = src.transform;
			if (st.GetType() != typeof(Transform)) g.tr.ReplaceWith((Transform)Activator.CreateInstance(st.GetType(), true));
			g.tr.lp = st.lp; g.tr.lr = st.lr; g.tr.ls = st.ls;
			map[st] = g.tr;
			pairs.Add(st); pairs.Add(g.tr);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
				pairs.Add(c); pairs.Add(n);
			}
			foreach (Transform ch in st.children)
			{
				if (ch.destroyed) continue;
				GameObject cg = CloneTree(ch.go, map, pairs);
				cg.tr.parentT = g.tr;
				g.tr.children.Add(cg.tr);
				cg.sceneData = g.sceneData;
			}
			return g;
		}

		static bool EngineType(Type t) { return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform); }

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
			// Copies every instance field declared below the engine base types, private and
			// non-serialized ones too, whereas Unity's Instantiate copies only serialized fields;
			// Object references that point inside the cloned tree are swapped for their copies
			// through map.
			for (Type t = src.GetType(); t != null && !EngineType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, CopyValue(f.GetValue(src), map, false));
		}

		static object CopyValue(object v, Dictionary<object, object> map, bool top)
		{
			if (v == null) return null;
			object c;
			if (map.TryGetValue(v, out c)) return c;
			Type t = v.GetType();
			if ((!top && v is Object) || t.IsPrimitive || t.IsEnum || t.IsValueType || v is string || v is Delegate || v is Type || v is MemberInfo) return v;
			Array a = v as Array;
			if (a != null)
			{
				if (a.Rank != 1) return a.Clone();
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, false), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in (IList)v) nl.Add(CopyValue(e, map, false));
				return nl;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary nd = (IDictionary)Activator.CreateInstance(t);
				map[v] = nd;
				foreach (DictionaryEntry e in (IDictionary)v) nd[CopyValue(e.Key, map, false)] = CopyValue(e.Value, map, false);
				return nd;
			}
			// A nested object of a class not marked Serializable is shared by reference with the
			// original here; Unity does not serialize such a field, so its clone keeps the field's
			// own initial value.
			if (!top && (t.Attributes & TypeAttributes.Serializable) == 0) return v;
			object o = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = o;
			for (Type x = t; x != null && x != typeof(object); x = x.BaseType)
				foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(o, CopyValue(f.GetValue(v), map, false));
			if (top) ((Object)o).NewId();
			return o;
		}

		// scenes
		internal static AsyncOperation RequestLoad(string name, LoadSceneMode mode)
		{
			Op o = new Op { op = new AsyncOperation(), scene = name, mode = mode, frame = Time.frameCount };
			ops.Add(o);
			return o.op;
		}

		internal static AsyncOperation RequestUnload(string name)
		{
			Op o = new Op { op = new AsyncOperation(), scene = name, unload = true, frame = Time.frameCount };
			ops.Add(o);
			return o.op;
		}

		static void RunOps()
		{
			foreach (Op o in ops.ToArray())
			{
				// A request is carried out at the end of a later frame, never the one that made
				// it, and the whole scene is built at once; Unity's LoadSceneAsync may spread
				// loading over several frames.
				if (o.frame >= Time.frameCount) continue;
				ops.Remove(o);
				if (o.unload) DoUnload(o.scene); else DoLoad(o.scene, o.mode);
				o.op.Finish();
			}
		}

		static void DoUnload(string name)
		{
			SceneData s = scenes.Find(x => x.name == name);
			if (s == null) { Debug.LogError("Scene to unload is invalid: " + name); return; }
			UnloadNow(s);
		}

		static void UnloadNow(SceneData s)
		{
			foreach (GameObject g in Objects()) if (g.sceneData == s && g.transform.parentT == null) DestroyTree(g);
			s.loaded = false;
			scenes.Remove(s);
			if (activeScene == s) activeScene = scenes.Count > 0 ? scenes[0] : null;
		}

		static void DoLoad(string name, LoadSceneMode mode)
		{
			Action build;
			// An unregistered name is logged but the load goes on: an empty scene of that name is
			// added, and in Single mode the other scenes are still unloaded, whereas Unity drops
			// such a load and keeps the loaded scenes.
			if (!sceneBuilders.TryGetValue(name, out build)) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData old in scenes.ToArray()) UnloadNow(old);
				foreach (GameObject g in Objects()) if (g.sceneData == null && g.transform.parentT == null) DestroyTree(g);
			}
			SceneData s = new SceneData(name);
			scenes.Add(s);
			if (mode == LoadSceneMode.Single || activeScene == null) activeScene = s;
			SceneData prevScene = building;
			List<GameObject> prevBuilt = built;
			building = s;
			built = new List<GameObject>();
			List<GameObject> mine = built;
			try { if (build != null) Safe(build); }
			finally { building = prevScene; built = prevBuilt; }
			foreach (GameObject g in mine) g.pending = false;
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject g in mine) if (!g.destroyed) foreach (Component c in g.components) if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
			all.Sort((a, b) => a.Order.CompareTo(b.Order));
			foreach (MonoBehaviour mb in all) Refresh(mb);
		}
	}
}
