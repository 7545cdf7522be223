// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes built by the host's registered builders)
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	internal sealed class SceneData
	{
		static int nextHandle;
		internal readonly int handle = ++nextHandle;
		internal string name;
		internal bool loaded = true;
		internal SceneData(string name) { this.name = name; }
	}

	/// <summary>
	/// Only name, handle, isLoaded and the root objects are given here; Unity's Scene also has
	/// buildIndex, path and rootCount.
	/// </summary>
	public struct Scene
	{
		internal SceneData d;
		internal Scene(SceneData d) { this.d = d; }
		public string name { get { return d != null ? d.name : null; } }
		public bool isLoaded { get { return d != null && d.loaded; } }
		public int handle { get { return d != null ? d.handle : 0; } }
		public bool IsValid() { return d != null; }
		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject g in Engine.Objects()) if (g.sceneData == d && d != null && g.transform.parent == null) l.Add(g);
			return l.ToArray();
		}
		public static bool operator ==(Scene a, Scene b) { return a.d == b.d; }
		public static bool operator !=(Scene a, Scene b) { return a.d != b.d; }
		public override bool Equals(object o) { return o is Scene && ((Scene)o).d == d; }
		public override int GetHashCode() { return handle; }
	}

	public static class SceneManager
	{
		public static int sceneCount { get { return Engine.scenes.Count; } }
		public static Scene GetSceneAt(int index) { return new Scene(Engine.scenes[index]); }
		public static Scene GetSceneByName(string name)
		{
			foreach (SceneData s in Engine.scenes) if (s.name == name) return new Scene(s);
			return new Scene(null);
		}
		/// <summary>
		/// Scenes load only by name here; Unity can also load by build index and with
		/// LoadSceneParameters.
		/// </summary>
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestLoad(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.RequestLoad(sceneName, mode); }
		public static AsyncOperation UnloadSceneAsync(string sceneName) { return Engine.RequestUnload(sceneName); }
		public static void MoveGameObjectToScene(GameObject go, Scene scene)
		{
			if (go == null || !scene.isLoaded) { Debug.LogError("MoveGameObjectToScene: invalid GameObject or scene"); return; }
			if (go.transform.parent != null) { Debug.LogError("Gameobject is not a root in a scene"); return; }
			Engine.Adopt(go, scene.d, false);
		}
	}
}
