using UnityEngine;

/// <summary>
/// Goes to a level through a loader scene: the level's name is kept while the loader scene runs,
/// which then loads it, by itself on Start unless told otherwise.
/// </summary>
public class NoLoader : MonoBehaviour
{
	public static string sLevelName;

	public static bool sIsLoadOnStart = true;

	public static void Load(string inLevel, string inLoaderLevel)
	{
		sLevelName = inLevel;
		Application.LoadLevel(inLoaderLevel);
	}

	public static void Load()
	{
		Application.LoadLevel(sLevelName);
	}

	private void Start()
	{
		if (sIsLoadOnStart)
			Load();
	}
}
