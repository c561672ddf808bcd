// Stand-in only: the host's side of the engine. It runs the frames (Step, Run), resets the
// engine, and holds what a device and a player would set (device type, folders, screen, input,
// the build list of scenes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class StandIn
	{
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)> ();
		internal static bool inFrame;
		internal static string pendingScene;

		/// <summary>Raised by Reset: stand-ins with static state clear it here.</summary>
		public static event Action OnReset;

		public static DeviceType DeviceType = DeviceType.Desktop;
		public static SystemLanguage SystemLanguage = SystemLanguage.English;
		public static string PersistentDataPath = Path.Combine (Path.GetTempPath (), "standin-" + Environment.ProcessId);
		public static List<string> BuildScenes = new List<string> ();
		public static readonly List<string> OpenedUrls = new List<string> ();
		public static bool QuitCalled;
		/// <summary>Errors and exceptions logged through Debug, for the host to read.</summary>
		public static readonly List<string> Errors = new List<string> ();
		public static TextWriter Log = Console.Out;

		public static Vector3 MousePosition;
		public static Touch[] Touches = new Touch[0];
		internal static readonly bool[] mouse = new bool[3], mouseBefore = new bool[3];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> (), keysBefore = new HashSet<KeyCode> ();

		public static void SetScreen (int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}
		public static void SetMouseButton (int button, bool down) { mouse[button] = down; }
		public static void SetKey (KeyCode key, bool down) { if (down) keys.Add (key); else keys.Remove (key); }

		/// <summary>Destroys every object and puts the engine back to its first frame.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in Engine.objects.ToList ())
				if (go.transform.parent == null)
					Engine.DestroyNow (go);
			Engine.objects.Clear ();
			destroyQueue.Clear ();
			pendingScene = null;
			inFrame = false;
			Time.time = Time.deltaTime = 0;
			Time.frameCount = 0;
			DeviceType = DeviceType.Desktop;
			SystemLanguage = SystemLanguage.English;
			BuildScenes = new List<string> ();
			OpenedUrls.Clear ();
			Errors.Clear ();
			QuitCalled = false;
			MousePosition = Vector3.zero;
			Touches = new Touch[0];
			Array.Clear (mouse, 0, 3);
			Array.Clear (mouseBefore, 0, 3);
			keys.Clear ();
			keysBefore.Clear ();
			SetScreen (720, 1280);
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			PlayerPrefs.Forget ();
			SceneManagement.SceneManager.Reset ();
			OnReset?.Invoke ();
		}

		internal static void QueueDestroy (Object obj, float delay) { destroyQueue.Add ((obj, Time.time + delay)); }

		/// <summary>Runs one frame of the given length.</summary>
		public static void Step (float seconds = 1f / 60f)
		{
			inFrame = true;
			Time.deltaTime = seconds;
			Time.time += seconds;
			Time.frameCount++;
			try
			{
				// FixedUpdate runs once per Step, whatever the step's length, and before Start on
				// a behaviour's first frame. Unity runs Start first and calls FixedUpdate once per
				// elapsed fixed timestep, which can be zero or several times in a frame.
				ForEach (b => Engine.Call (b, "FixedUpdate"));
				ForEach (b =>
				{
					if (!b.started)
					{
						b.started = true;
						Engine.Call (b, "Start");
					}
				});
				ForEach (b => { if (b.started) Engine.Call (b, "Update"); });
				Resume ();
				ForEach (b => { if (b.started) Engine.Call (b, "LateUpdate"); });
				foreach (var item in destroyQueue.Where (d => d.at <= Time.time).ToList ())
				{
					destroyQueue.Remove (item);
					Engine.DestroyNow (item.obj);
				}
			}
			finally
			{
				inFrame = false;
				Array.Copy (mouse, mouseBefore, 3);
				keysBefore.Clear ();
				keysBefore.UnionWith (keys);
				// Touches last one frame here, so the host must set them again on each Step to
				// hold a finger down. Unity keeps reporting a touch until it ends.
				Touches = new Touch[0];
			}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				SceneManagement.SceneManager.Load (scene);
			}
		}

		/// <summary>Runs frames for the given time.</summary>
		public static void Run (float seconds, float frame = 1f / 60f)
		{
			for (float t = 0; t < seconds - frame / 2; t += frame)
				Step (frame);
		}

		static void ForEach (Action<MonoBehaviour> call)
		{
			foreach (GameObject go in Engine.objects.ToArray ())
				foreach (Component c in go.components.ToArray ())
					if (c is MonoBehaviour b && !b.destroyed && b.enabled && b.awoken && go.activeInHierarchy)
						call (b);
		}

		static void Resume ()
		{
			foreach (GameObject go in Engine.objects.ToArray ())
				foreach (Component c in go.components.ToArray ())
					if (c is MonoBehaviour b && b.coroutines.Count > 0 && go.activeInHierarchy)
						foreach (Coroutine routine in b.coroutines.ToArray ())
							routine.Resume ();
		}
	}
}
