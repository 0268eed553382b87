// Stand-in for UnityEngine.AudioClip (Unity 4): a sound asset; here a blank placeholder with a name.
namespace UnityEngine
{
	/// <summary>A silent clip: no sound is played here.</summary>
	public class AudioClip : Object
	{
	}
}
