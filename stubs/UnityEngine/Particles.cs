// Stand-in for UnityEngine.ParticleSystem: its play state and the settings the game sets; no
// particles are made.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;
		MinMaxGradient startColorGradient = new MinMaxGradient(Color.white);
		bool emissionEnabled = true;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public Color startColor { get { return startColorGradient.color; } set { startColorGradient = new MinMaxGradient(value); } }

		public struct MinMaxGradient
		{
			public Color color { get; set; }
			public MinMaxGradient(Color color) { this.color = color; }
		}

		// Modules are views of their system: setting a copy's property sets the system's.
		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public MinMaxGradient startColor { get { return ps.startColorGradient; } set { ps.startColorGradient = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
		}
	}

	public class ParticleSystemRenderer : Renderer { }
}
