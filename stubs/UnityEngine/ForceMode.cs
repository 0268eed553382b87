// Stand-in for UnityEngine.ForceMode (Unity 4): how Rigidbody.AddForce applies a force.
namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Acceleration,
		Impulse,
		VelocityChange
	}
}
