using UnityEngine;

/// <summary>
/// One in each wave scene: passes the game's messages from the objects that raise them to the
/// ones that listen, and tells its listeners when the scene goes.
/// </summary>
public class NoGameManager : MonoBehaviour
{
	public delegate void OnMessage(params object[] inArgs);

	public delegate void OnFini();

	public static NoGameManager sInstance;

	public event OnMessage HandleGameMessage;

	public event OnFini HandleFini;

	private void Awake()
	{
		sInstance = this;
	}

	public void FireGameMessage(params object[] inArgs)
	{
		if (HandleGameMessage != null)
			HandleGameMessage(inArgs);
	}

	private void OnDestroy()
	{
		if (HandleFini != null)
			HandleFini();
	}
}
