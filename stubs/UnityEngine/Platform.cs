// Stand-in for the engine's view of the device and the player: Time, Input, Screen, SystemInfo
// and Application. The host sets their values through StandIn.
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		public static Vector3 mousePosition { get { return StandIn.MousePosition; } }
		public static bool simulateMouseWithTouches { get; set; } = true;
		public static bool GetMouseButtonDown (int button) { return StandIn.mouse[button] && !StandIn.mouseBefore[button]; }
		public static bool GetMouseButtonUp (int button) { return !StandIn.mouse[button] && StandIn.mouseBefore[button]; }
		public static bool GetKeyDown (KeyCode key) { return StandIn.keys.Contains (key) && !StandIn.keysBefore.Contains (key); }
		public static int touchCount { get { return StandIn.Touches.Length; } }
		public static Touch[] touches { get { return StandIn.Touches.ToArray (); } }
		public static Touch GetTouch (int index) { return StandIn.Touches[index]; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 720;
		public static int height { get; internal set; } = 1280;
		public static float dpi { get; set; } = 320f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum DeviceType { Unknown, Handheld, Desktop = 3 }

	public static class SystemInfo
	{
		public static DeviceType deviceType { get { return StandIn.DeviceType; } }
	}

	public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			// A Handheld device reports Android and every other device type reports LinuxPlayer,
			// whatever machine runs the code. Unity reports the platform it really runs on.
			get { return StandIn.DeviceType == DeviceType.Handheld ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer; }
		}
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage { get { return StandIn.SystemLanguage; } }
		public static string persistentDataPath
		{
			get
			{
				System.IO.Directory.CreateDirectory (StandIn.PersistentDataPath);
				return StandIn.PersistentDataPath;
			}
		}
		/// <summary>
		/// OpenURL only records the address in StandIn.OpenedUrls, and Quit only sets
		/// StandIn.QuitCalled. Unity opens the address and quits a built player.
		/// </summary>
		public static void OpenURL (string url) { StandIn.OpenedUrls.Add (url); }
		public static void Quit () { StandIn.QuitCalled = true; }
		public static void LoadLevel (int index) { SceneManagement.SceneManager.LoadScene (index); }
		public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene ().buildIndex; } }
	}
}
