// Stand-in for UnityEngine.Behaviour (Unity 4): a component that can be enabled and disabled.
namespace UnityEngine
{
	/// A component with an enabled switch; a disabled one gets no frame messages.
	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}
	}
}
