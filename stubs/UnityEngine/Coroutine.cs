// Stand-in for UnityEngine.Coroutine (Unity 4): a running coroutine, stepped by the engine's frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// A coroutine with its stack of nested enumerators and what it waits on.
	public sealed class Coroutine : YieldInstruction
	{
		internal const int kUpdate = 0;
		internal const int kFixed = 1;
		internal const int kEndOfFrame = 2;

		internal MonoBehaviour mOwner;
		internal bool mIsDone;
		private Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		private object mWait;
		private int mYieldFrame;
		private int mYieldFixedStep;
		private double mWakeTime;

		internal Coroutine(MonoBehaviour inOwner, IEnumerator inRoutine)
		{
			mOwner = inOwner;
			mStack.Push(inRoutine);
		}

		/// Runs the coroutine up to its next yield (a yielded enumerator runs nested at once).
		internal void Step()
		{
			while (!mIsDone)
			{
				IEnumerator top = mStack.Peek();
				bool isMoved;
				try
				{
					isMoved = top.MoveNext();
				}
				catch (Exception e)
				{
					EngineHost.LogException(e);
					mIsDone = true;
					return;
				}
				if (!isMoved)
				{
					mStack.Pop();
					mIsDone = mStack.Count == 0;
					continue;
				}
				if (top.Current is IEnumerator)
				{
					mStack.Push((IEnumerator)top.Current);
					continue;
				}
				mWait = top.Current;
				mYieldFrame = EngineHost.sFrame;
				mYieldFixedStep = EngineHost.sFixedStep;
				if (mWait is WaitForSeconds)
				{
					mWakeTime = Time.sTime + ((WaitForSeconds)mWait).mSeconds;
				}
				return;
			}
		}

		internal bool IsReady(int inPhase)
		{
			if (mWait is WaitForFixedUpdate)
			{
				return inPhase == kFixed && EngineHost.sFixedStep > mYieldFixedStep;
			}
			if (mWait is WaitForEndOfFrame)
			{
				return inPhase == kEndOfFrame;
			}
			if (inPhase != kUpdate || EngineHost.sFrame <= mYieldFrame)
			{
				return false;
			}
			if (mWait is WaitForSeconds)
			{
				return Time.sTime >= mWakeTime;
			}
			return !(mWait is Coroutine) || ((Coroutine)mWait).mIsDone;
		}
	}
}
