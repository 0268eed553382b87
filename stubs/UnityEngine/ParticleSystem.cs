// Stand-in for UnityEngine.ParticleSystem (Unity 4): a particle effect, kept as playing or stopped.
namespace UnityEngine
{
	/// <summary>No particles are made; only whether the system plays is kept.</summary>
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
