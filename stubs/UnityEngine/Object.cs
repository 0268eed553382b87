// Stand-in for UnityEngine.Object (Unity 4): name, Instantiate, Destroy, Find*OfType, Unity's null test.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// Base of every engine object; a destroyed object compares equal to null.
	public class Object
	{
		internal bool mIsDestroyed;

		public virtual string name { get; set; }

		internal virtual Object Copy()
		{
			return (Object)MemberwiseClone();
		}

		public static Object Instantiate(Object inOriginal)
		{
			if (inOriginal is GameObject)
			{
				return EngineHost.CopyTree((GameObject)inOriginal, null);
			}
			if (inOriginal is Component)
			{
				return EngineHost.CopyTree(((Component)inOriginal).gameObject, inOriginal);
			}
			Object copy = inOriginal.Copy();
			copy.mIsDestroyed = false;
			return copy;
		}

		public static void Destroy(Object inObject)
		{
			if (inObject != null)
			{
				EngineHost.sDestroyQueue.Add(inObject);
			}
		}

		public static void DestroyImmediate(Object inObject)
		{
			EngineHost.DestroyNow(inObject, true);
		}

		public static void DontDestroyOnLoad(Object inObject)
		{
			GameObject go = inObject is Component ? ((Component)inObject).gameObject : inObject as GameObject;
			if (go != null)
			{
				go.transform.root.gameObject.mIsKept = true;
			}
		}

		public static Object FindObjectOfType(Type inType)
		{
			Object[] found = FindObjectsOfType(inType);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type inType)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.sObjects)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (inType.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.mComponents)
				{
					if (inType.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			Array result = Array.CreateInstance(inType, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}

		internal static bool IsAlive(Object inObject)
		{
			return (object)inObject != null && !inObject.mIsDestroyed;
		}

		public static bool operator ==(Object inA, Object inB)
		{
			bool a = IsAlive(inA);
			bool b = IsAlive(inB);
			if (!a || !b)
			{
				return a == b;
			}
			return ReferenceEquals(inA, inB);
		}

		public static bool operator !=(Object inA, Object inB)
		{
			return !(inA == inB);
		}

		public static implicit operator bool(Object inObject)
		{
			return IsAlive(inObject);
		}

		/// Identity, as collections need it; == carries Unity's rule for destroyed objects.
		public override bool Equals(object inOther)
		{
			// Unity's Equals follows the same rule as ==, so there a destroyed object equals null.
			// Here it gives false.
			return ReferenceEquals(this, inOther);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			// This uses the short type name, as "Wave (GameObject)". Unity gives the full name, as
			// "Wave (UnityEngine.GameObject)".
			return name + " (" + GetType().Name + ")";
		}
	}
}
