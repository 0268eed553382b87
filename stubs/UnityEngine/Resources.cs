// Stand-in for UnityEngine.Resources (Unity 4): Load returns what the host registered under a path.
namespace UnityEngine
{
	/// Assets by path, as the host registered them.
	public static class Resources
	{
		public static Object Load(string inPath)
		{
			Object found;
			EngineHost.sResources.TryGetValue(inPath, out found);
			return found;
		}
	}
}
