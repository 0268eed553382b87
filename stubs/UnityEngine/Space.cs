// Stand-in for UnityEngine.Space (Unity 4): whether Transform.Translate moves in world or local axes.
namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}
}
