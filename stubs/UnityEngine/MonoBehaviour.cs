// Stand-in for UnityEngine.MonoBehaviour (Unity 4): base of the game's scripts, with coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
	/// Base of every script; the engine calls its messages (Awake, Start, Update, ...) by name.
	public class MonoBehaviour : Behaviour
	{
		internal bool mIsAwake;
		internal bool mIsStarted;

		public Coroutine StartCoroutine(IEnumerator inRoutine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine routine = new Coroutine(this, inRoutine);
			EngineHost.sRoutines.Add(routine);
			routine.Step();
			return routine;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine routine in EngineHost.sRoutines)
			{
				if (routine.mOwner == this)
				{
					routine.mIsDone = true;
				}
			}
		}

		public void Invoke(string inMethodName, float inTime)
		{
			EngineHost.sInvokes.Add(new EngineHost.PendingInvoke { mOwner = this, mMethod = inMethodName, mTime = Time.sTime + inTime });
		}
	}
}
