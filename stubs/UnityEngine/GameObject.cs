// Stand-in for the Unity engine: GameObject (components, active state, scene, Find)
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Keeps components in a list, and every lookup skips destroyed ones; child searches go down
	/// through Transform children and, unless includeInactive is set, stop at any object that is
	/// not active in the hierarchy.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool activeFlag = true;
		internal SceneData sceneData;
		internal bool template;
		internal bool pending;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Engine.OnCreate(this);
			Attach(new Transform());
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
		/// <summary>
		/// Any int is stored, with no range check, unlike Unity, which refuses a layer outside 0 to
		/// 31 and logs an error.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && (tr.parentT == null || tr.parentT.go.activeInHierarchy); } }
		public Scene scene { get { return new Scene(sceneData); } }
		internal bool IsLive
		{
			get
			{
				if (template || destroyed) return false;
				for (Transform t = tr; t != null; t = t.parentT) if (t.go.pending) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			Engine.RefreshTree(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			if (c is Transform) tr = (Transform)c;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type.IsInstanceOfType(tr)) return tr;
				return tr.ReplaceWith((Transform)Activator.CreateInstance(type, true));
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour) Engine.Refresh((MonoBehaviour)c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { List<Component> l = new List<Component>(); Collect(type, l, false, false); return l.ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { List<Component> l = Gather(typeof(T), true, includeInactive); return l.Count > 0 ? (T)(object)l[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return ToArray<T>(Gather(typeof(T), true, includeInactive)); }

		List<Component> Gather(Type type, bool children, bool includeInactive)
		{
			List<Component> l = new List<Component>();
			Collect(type, l, children, includeInactive);
			return l;
		}
		void Collect(Type type, List<Component> l, bool children, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
			if (children) foreach (Transform ch in tr.children.ToArray()) ch.go.Collect(type, l, true, includeInactive);
		}
		static T[] ToArray<T>(List<Component> l) { T[] a = new T[l.Count]; for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i]; return a; }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Engine.CallMessage((MonoBehaviour)c, methodName, value)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			if (parts.Length > 1 && parts[0] == "") parts = name.Substring(1).Split('/');
			List<GameObject> all = Engine.objects;
			for (int i = 0; i < all.Count; i++)
			{
				GameObject g = all[i];
				if (g.template || g.destroyed || g.name != parts[0] || !g.activeInHierarchy) continue;
				if (parts.Length == 1) return g;
				Transform t = g.tr.Find(string.Join("/", parts, 1, parts.Length - 1));
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}
	}
}
