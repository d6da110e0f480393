// Stand-in for the Unity engine's ParticleSystem (UnityEngine): keeps its play state and time; no particles are simulated.
namespace UnityEngine
{
	// Playing runs its time with the frame loop; a system that does not loop stops by itself once `duration` has passed.
	// Play/Stop/Pause act on the particle systems below it too when withChildren is true, as in Unity.
	public sealed class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		public bool enableEmission = true;
		public float time;

		bool m_Playing, m_Paused;
		public bool isPlaying { get { return m_Playing && !m_Paused; } }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in Targets(withChildren)) { if (!p.m_Playing && !p.m_Paused) p.time = 0f; p.m_Playing = true; p.m_Paused = false; }
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in Targets(withChildren)) { p.m_Playing = false; p.m_Paused = false; p.time = 0f; }
		}

		public void Pause(bool withChildren = true)
		{
			foreach (ParticleSystem p in Targets(withChildren)) if (p.m_Playing) p.m_Paused = true;
		}

		// Would emit count particles at once; no particles are simulated here.
		public void Emit(int count) { }

		ParticleSystem[] Targets(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}

		// Unity's default playOnAwake.
		void Awake() { Play(false); }

		void Update()
		{
			if (!isPlaying) return;
			time += Time.deltaTime;
			if (!loop && time >= duration) { m_Playing = false; time = 0f; }
		}
	}
}
