// Stand-in for UnityEngine.SceneManagement: loading a scene of the build list by name (in any
// case) or build index makes it the active scene, destroys the root objects that DontDestroyOnLoad
// did not keep and raises sceneLoaded, where the host builds what the scene holds. A name that the
// build list does not hold logs an error and loads nothing.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		static Scene active;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		internal static void Reset ()
		{
			active = new Scene { name = "", buildIndex = -1 };
			sceneLoaded = null;
		}

		public static Scene GetActiveScene () { return active; }

		public static void LoadScene (int sceneBuildIndex) { LoadScene (StandIn.BuildScenes[sceneBuildIndex]); }
		public static void LoadScene (string sceneName)
		{
			int index = StandIn.BuildScenes.FindIndex (s => string.Equals (s, sceneName, StringComparison.OrdinalIgnoreCase));
			if (index < 0)
			{
				Debug.LogError ("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			sceneName = StandIn.BuildScenes[index];
			if (StandIn.inFrame)
				StandIn.pendingScene = sceneName;
			else
				Load (sceneName);
		}

		internal static void Load (string sceneName)
		{
			foreach (GameObject go in Engine.objects.Where (g => g.transform.parent == null && !g.keptOnLoad).ToList ())
				Engine.DestroyNow (go);
			active = new Scene { name = sceneName, buildIndex = StandIn.BuildScenes.IndexOf (sceneName) };
			sceneLoaded?.Invoke (active, LoadSceneMode.Single);
		}
	}
}
