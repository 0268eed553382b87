// Stand-in for UnityEngine.WaitForSeconds (Unity 4): resumes a coroutine after scaled seconds.
namespace UnityEngine
{
	/// Waits the given seconds of scaled game time.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;

		public WaitForSeconds(float inSeconds)
		{
			mSeconds = inSeconds;
		}
	}
}
