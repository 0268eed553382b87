// Stand-in for UnityEngine.YieldInstruction (Unity 4): base of what a coroutine may yield.
namespace UnityEngine
{
	/// Something a coroutine yields to wait on.
	public class YieldInstruction
	{
	}
}
