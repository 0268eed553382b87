// Stand-in for UnityEngine.Collider (Unity 4): an enabled switch and the trigger flag.
namespace UnityEngine
{
	/// Base of the colliders; only spheres take part in the trigger test.
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}
}
