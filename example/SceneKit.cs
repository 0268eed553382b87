using UnityEngine;

/// <summary>
/// What the scene files would hold, made in code: a named child, a sprite, a text, a button with
/// its look under "Up", a saved stat, a GUI camera, the sounds. Missing art is blank.
/// </summary>
public static class SceneKit
{
	public static readonly string[] kSounds = new string[] { "Wind", "Ocean", "Surfing", "Miss", "Bonus", "Coin", "BarrelCoin", "Boost", "SplashPoint", "SplashPointRelease", "BarrelSplash", "Button", "Swipe", "LoadingSplash" };

	public static GameObject Node(string inName, Transform inParent, float inX, float inY, float inZ = 0)
	{
		GameObject go = new GameObject(inName);
		go.transform.parent = inParent;
		go.transform.localPosition = new Vector3(inX, inY, inZ);
		return go;
	}

	public static Material Mat(string inName)
	{
		Material material = new Material();
		material.name = inName;
		return material;
	}

	/// <summary>
	/// A plain mesh look (no sprite), drawn with a material of that name.
	/// </summary>
	public static GameObject Look(string inName, Transform inParent, float inX, float inY, float inZ = 0)
	{
		GameObject go = Node(inName, inParent, inX, inY, inZ);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>().sharedMaterial = Mat(inName);
		return go;
	}

	/// <summary>
	/// A sprite whose collection holds inSpriteNames; it shows the first.
	/// </summary>
	public static tk2dSprite Sprite(string inName, Transform inParent, float inX, float inY, params string[] inSpriteNames)
	{
		tk2dSprite sprite = Node(inName, inParent, inX, inY).AddComponent<tk2dSprite>();
		sprite.mSpriteNames = inSpriteNames;
		sprite.renderer.sharedMaterial = Mat(inSpriteNames[0]);
		return sprite;
	}

	public static tk2dTextMesh Label(string inName, Transform inParent, float inX, float inY, string inText)
	{
		tk2dTextMesh text = Node(inName, inParent, inX, inY).AddComponent<tk2dTextMesh>();
		text.text = inText;
		text.renderer.sharedMaterial = Mat("Font");
		return text;
	}

	public static NoDynamicTextMesh Text(string inName, Transform inParent, float inX, float inY)
	{
		return Label(inName, inParent, inX, inY, string.Empty).gameObject.AddComponent<NoDynamicTextMesh>();
	}

	public static NoButton Button(string inName, Transform inParent, float inX, float inY, string inLook)
	{
		GameObject go = Node(inName, inParent, inX, inY);
		Sprite("Up", go.transform, 0, 0, inLook);
		return go.AddComponent<NoButton>();
	}

	public static NoStatInt StatInt(Transform inParent, string inKey, int inDefault)
	{
		NoStatInt stat = Node(inKey, inParent, 0, 0).AddComponent<NoStatInt>();
		stat.mKey = inKey;
		stat.mDefault = inDefault;
		return stat;
	}

	public static NoStatBool StatBool(Transform inParent, string inKey, bool inDefault)
	{
		NoStatBool stat = Node(inKey, inParent, 0, 0).AddComponent<NoStatBool>();
		stat.mKey = inKey;
		stat.mDefault = inDefault;
		return stat;
	}

	/// <summary>
	/// The screen's camera: orthographic, 10 high and 15 wide, tagged so that Camera.main finds it.
	/// </summary>
	public static Camera GuiCamera()
	{
		GameObject go = Node("GuiCamera", null, 0, 0, -10);
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	public static void Sounds()
	{
		GameObject go = Node("SoundManager", null, 0, 0);
		for (int i = 0; i < kSounds.Length; ++i)
		{
			Node(kSounds[i], go.transform, 0, 0).AddComponent<AudioSource>();
		}
		go.AddComponent<NoSoundManager>();
	}
}
