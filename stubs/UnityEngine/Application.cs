// Stand-in for the Unity engine: Application, Cursor, LayerMask and Resources
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string dataPath;
		public static void SetPersistentDataPath(string path) { dataPath = path; }
		public static string persistentDataPath
		{
			get
			{
				// Unity uses a fixed per-platform folder; this stub takes a set path, then the
				// environment variable, then a folder in the working directory.
				string p = dataPath ?? Environment.GetEnvironmentVariable("PERSEPHONE_DATA");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "persephone-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string version { get { return "1.0"; } }
		public static string buildGUID { get { return "00000000000000000000000000000000"; } }
		public static bool isEditor { get { return false; } }
		public static void Quit() { Engine.QuitAll(); }
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Current", "Next", "Under" }; // built-in layers, then the project's user layers (its Tag Manager)
		public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path); }
		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindObjects(type, true); }
	}
}
