// Stand-in for UnityEngine.WaitForEndOfFrame (Unity 4): resumes a coroutine once the frame's GUI is done.
namespace UnityEngine
{
	/// Waits until the end of the current frame.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
