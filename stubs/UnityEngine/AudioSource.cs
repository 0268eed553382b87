// Stand-in for UnityEngine.AudioSource (Unity 4): a sound player; its settings are kept and nothing is heard.
namespace UnityEngine
{
	/// <summary>isPlaying is true from Play until Stop.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
