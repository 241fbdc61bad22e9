// Stand-in for UnityEngine (Unity engine): ParticleSystem; it keeps its play state and the particles
// it is given, and emits nothing.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public float remainingLifetime { get; set; }
		}

		public struct EmissionModule
		{
			private readonly ParticleSystem m_system;
			internal EmissionModule(ParticleSystem system) { m_system = system; }
			public bool enabled { get { return m_system.m_emissionEnabled; } set { m_system.m_emissionEnabled = value; } }
		}

		private Particle[] m_particles = new Particle[0];
		internal bool m_emissionEnabled = true;

		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public int maxParticles { get; set; } = 1000;
		/// <summary>
		/// Particles never age here: the count stays at what SetParticles stored, where Unity drops
		/// particles whose lifetime runs out.
		/// </summary>
		public int particleCount { get { return m_particles.Length; } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		internal override void ResetCopiedState() { m_particles = (Particle[])m_particles.Clone(); }

		public void Play(bool withChildren = true) { foreach (ParticleSystem p in Family(withChildren)) { p.isPlaying = true; p.isPaused = false; } }
		public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Family(withChildren)) { p.isPlaying = false; p.isPaused = false; } }
		public void Pause(bool withChildren = true) { foreach (ParticleSystem p in Family(withChildren)) if (p.isPlaying) { p.isPlaying = false; p.isPaused = true; } }
		public void Clear(bool withChildren = true) { foreach (ParticleSystem p in Family(withChildren)) p.m_particles = new Particle[0]; }

		private ParticleSystem[] Family(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

		public int GetParticles(Particle[] particles)
		{
			int n = System.Math.Min(particles.Length, m_particles.Length);
			System.Array.Copy(m_particles, particles, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			int n = System.Math.Max(0, System.Math.Min(System.Math.Min(size, particles.Length), maxParticles));
			m_particles = new Particle[n];
			System.Array.Copy(particles, m_particles, n);
		}
	}
}
