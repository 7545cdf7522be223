// Stand-in for the Unity engine: Application, Cursor, LayerMask and Resources
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, LinuxPlayer = 13 }

	public static class Application
	{
		static string dataPath;
		public static void SetPersistentDataPath(string path) { dataPath = path; }
		public static string persistentDataPath
		{
			get
			{
				string p = dataPath ?? Environment.GetEnvironmentVariable("PERSEPHONE_DATA");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "persephone-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string version { get { return "1.0"; } }
		public static string buildGUID { get { return "00000000000000000000000000000000"; } }
		public static string productName { get { return "Persephone"; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate { get; set; } = -1;
		public static void Quit() { Engine.QuitAll(); }
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
	}

	public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Current", "Next", "Under" }; // built-in layers, then the project's user layers (its Tag Manager)
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
		public static int GetMask(params string[] layerNames) { int m = 0; foreach (string n in layerNames) { int i = NameToLayer(n); if (i >= 0) m |= 1 << i; } return m; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path); }
		public static T Load<T>(string path) where T : Object
		{
			Object o = Engine.LoadResource(path);
			if (o is T) return (T)o;
			GameObject g = o as GameObject;
			return g != null && typeof(Component).IsAssignableFrom(typeof(T)) ? (T)(object)g.GetComponent(typeof(T)) : null;
		}
		public static Object Load(string path, Type type) { Object o = Engine.LoadResource(path); return o != null && type.IsInstanceOfType(o) ? o : null; }
		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindObjects(type, true); }
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return (T[])Engine.FindObjects(typeof(T), true); }
		public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Finish(); return op; }
	}
}
