// Stand-in for UnityEngine.Physics (Unity 4): the gravity the rigidbodies fall by.
namespace UnityEngine
{
	/// World physics settings.
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}
}
