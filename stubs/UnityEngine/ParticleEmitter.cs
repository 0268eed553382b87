// Stand-in for UnityEngine.ParticleEmitter (Unity 4, legacy particles): the emission settings the wake spray changes.
namespace UnityEngine
{
	/// <summary>Keeps the emission rates and velocity the game sets; no particles are made.</summary>
	public class ParticleEmitter : Component
	{
		public float minEmission { get; set; }
		public float maxEmission { get; set; }
		public Vector3 worldVelocity { get; set; }
	}
}
