// Stand-in for UnityEngine.SphereCollider (Unity 4): a sphere for the engine's trigger test.
using System.Collections.Generic;

namespace UnityEngine
{
	/// A sphere of radius around a local centre; two overlapping spheres, one a trigger, raise OnTriggerEnter.
	public sealed class SphereCollider : Collider
	{
		private static HashSet<(SphereCollider, SphereCollider)> sContacts = new HashSet<(SphereCollider, SphereCollider)>();

		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }

		private bool isLive
		{
			get { return enabled && !mIsDestroyed && gameObject.activeInHierarchy; }
		}

		/// Sends OnTriggerEnter to both objects of every pair that began to overlap since the last step.
		internal static void CheckTriggers()
		{
			List<SphereCollider> spheres = new List<SphereCollider>();
			foreach (Component c in EngineHost.sComponents)
			{
				if (c is SphereCollider && ((SphereCollider)c).isLive)
				{
					spheres.Add((SphereCollider)c);
				}
			}
			Vector3[] centers = spheres.ConvertAll(s => s.transform.TransformPoint(s.center)).ToArray();
			HashSet<(SphereCollider, SphereCollider)> contacts = new HashSet<(SphereCollider, SphereCollider)>();
			List<(SphereCollider, SphereCollider)> entered = new List<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < spheres.Count; i++)
			{
				for (int j = i + 1; j < spheres.Count; j++)
				{
					SphereCollider a = spheres[i];
					SphereCollider b = spheres[j];
					if ((a.isTrigger || b.isTrigger) && Vector3.Distance(centers[i], centers[j]) < a.radius + b.radius)
					{
						contacts.Add((a, b));
						if (!sContacts.Contains((a, b)))
						{
							entered.Add((a, b));
						}
					}
				}
			}
			sContacts = contacts;
			foreach ((SphereCollider a, SphereCollider b) in entered)
			{
				Send(a, b);
				Send(b, a);
			}
		}

		internal static void Reset()
		{
			sContacts.Clear();
		}

		private static void Send(SphereCollider inTo, SphereCollider inOther)
		{
			if (inTo.isLive && inOther.isLive)
			{
				foreach (Component c in inTo.gameObject.mComponents.ToArray())
				{
					if (c is MonoBehaviour)
					{
						EngineHost.Call(c, "OnTriggerEnter", inOther);
					}
				}
			}
		}
	}
}
