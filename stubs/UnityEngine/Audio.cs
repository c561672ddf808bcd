// Stand-in for UnityEngine's audio: sources keep their play state, nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;

		public void Play() { playing = true; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
	}

	public class AudioListener : Behaviour
	{
		static AudioListener() { StandIn.OnReset += () => { volume = 1f; pause = false; }; }

		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
