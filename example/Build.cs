// The Unity player's part: small helpers to build scene objects in code.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Assets.UltimateIsometricToolkit.Scripts.Core;

namespace Example
{
	/// <summary>
	/// Helpers that create GameObjects and UI components in code. SetMember and Convert use
	/// reflection to turn layout text into field or property values.
	/// </summary>
	public static class Build
	{
		public static GameObject Go(string name, GameObject parent = null, string tag = null)
		{
			GameObject go = new GameObject(name);
			// With worldPositionStays false the new object keeps its local transform, so it starts
			// at its parent's origin.
			if (parent != null) go.transform.SetParent(parent.transform, false);
			if (tag != null) go.tag = tag;
			return go;
		}

		/// <summary>
		/// It returns the same object so it can wrap a Go call inline, as in Inactive(Go(...)).
		/// </summary>
		public static GameObject Inactive(GameObject go)
		{
			go.SetActive(false);
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component
		{
			return go.AddComponent<T>();
		}

		public static T Child<T>(GameObject parent, string name) where T : Component
		{
			return Go(name, parent).AddComponent<T>();
		}

		public static AudioClip Clip(string name, float length = 1f)
		{
			// The clip has one channel sampled at 100 Hz, so 1 second gives 100 samples. Math.Max
			// keeps at least one sample: 0.004 s gives (int)0.4 = 0, which becomes 1.
			return AudioClip.Create(name, Math.Max(1, (int)(length * 100)), 1, 100, false);
		}

		public static AudioClip[] Clips(string name, int n = 1)
		{
			AudioClip[] a = new AudioClip[n];
			// The clips are named name0, name1, and so on, and each lasts 60 seconds.
			for (int i = 0; i < n; i++) a[i] = Clip(name + i, 60f);
			return a;
		}

		public static Button Button(GameObject parent, string name, UnityEngine.Events.UnityAction onClick = null)
		{
			GameObject go = Go(name, parent);
			Add<RectTransform>(go);
			Add<Image>(go);
			Button b = Add<Button>(go);
			if (onClick != null) b.onClick.AddListener(onClick);
			return b;
		}

		public static Slider Slider(GameObject parent, string name, float min, float max, UnityEngine.Events.UnityAction<float> onChange)
		{
			GameObject go = Go(name, parent);
			Slider s = Add<Slider>(go);
			s.minValue = min;
			s.maxValue = max;
			// The slider starts at its maximum. This value is set before the listener is added, so
			// onChange is not called for it.
			s.value = max;
			if (onChange != null) s.onValueChanged.AddListener(onChange);
			return s;
		}

		public static IsoTransform Iso(GameObject go, Vector3 position)
		{
			// An existing IsoTransform is reused, so calling Iso again only moves the object.
			IsoTransform t = go.GetComponent<IsoTransform>();
			if (t == null) t = Add<IsoTransform>(go);
			t.Position = position;
			return t;
		}

		// Sets a public field or property by name, converting from text (used by layouts' "set" lines).
		public static bool SetMember(object target, string member, string text, Func<string, object> resolve)
		{
			Type t = target.GetType();
			// Fields are searched both public and non-public, but properties only public. A
			// property is looked up only when no field has that name.
			FieldInfo f = t.GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			PropertyInfo p = f == null ? t.GetProperty(member, BindingFlags.Public | BindingFlags.Instance) : null;
			Type mt = f != null ? f.FieldType : p != null ? p.PropertyType : null;
			// Returning false lets the caller try another target: a layout's set line tries the
			// tile script, then PEElementInfo. Text that fails to convert throws from Convert
			// instead.
			if (mt == null) return false;
			object v = Convert(mt, text, resolve);
			if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
			return true;
		}

		static object Convert(Type mt, string text, Func<string, object> resolve)
		{
			if (mt == typeof(string)) return text;
			// Only "true" or "1" give true; any other text, "True" included, gives false.
			if (mt == typeof(bool)) return text == "true" || text == "1";
			if (mt == typeof(int)) return int.Parse(text);
			if (mt == typeof(float)) return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
			if (mt.IsEnum) return Enum.Parse(mt, text);
			if (mt.IsArray)
			{
				// The layout line is split on spaces, so array items are comma-separated without
				// spaces. Each item converts by these same rules, so "D1,D2" for a GameObject[]
				// resolves each name.
				string[] parts = text.Split(',');
				Array a = Array.CreateInstance(mt.GetElementType(), parts.Length);
				for (int i = 0; i < parts.Length; i++) a.SetValue(Convert(mt.GetElementType(), parts[i], resolve), i);
				return a;
			}
			// Any other type is treated as a reference, and resolve maps the text to an object. In
			// layouts that is a tile by name, and an unknown name throws.
			object o = resolve(text);
			GameObject go = o as GameObject;
			// For a component-typed member, the named object's component of that type is used,
			// which is null if it has none.
			if (go != null && mt != typeof(GameObject)) return go.GetComponent(mt);
			return o;
		}
	}

	// A scene's timeline: what an animation's event calls after some seconds of game time.
	public class Timed : MonoBehaviour
	{
		public float delay;
		public UnityEngine.Events.UnityAction action;
		/// <summary>
		/// A value of -1 means no frame has run yet. The first Update only records the time, so the
		/// delay counts from the first frame.
		/// </summary>
		float start = -1f;

		void Update()
		{
			if (start < 0f) start = Time.time;
			else if (action != null && Time.time - start >= delay)
			{
				// Clearing action before the call makes it fire once. An action assigned from
				// inside a() is kept, and it fires on the next frame because the delay has already
				// passed.
				UnityEngine.Events.UnityAction a = action;
				action = null;
				a();
			}
		}
	}
}
