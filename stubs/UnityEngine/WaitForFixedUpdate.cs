// Stand-in for UnityEngine.WaitForFixedUpdate (Unity 4): resumes a coroutine after the next physics step.
namespace UnityEngine
{
	/// Waits until the next fixed step has run.
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
