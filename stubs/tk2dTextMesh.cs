// Stand-in for 2D Toolkit's text mesh (tk2dTextMesh): text drawn with a bitmap font, shown once committed.
using UnityEngine;

/// <summary>text and color take effect on Commit(); shownText and shownColor are what a player sees.</summary>
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = "";
	public Color color { get; set; } = Color.white;
	public Vector3 scale { get; set; } = Vector3.one;

	public string shownText { get; private set; } = "";
	public Color shownColor { get; private set; } = Color.white;

	/// <summary>The text set in the scene is shown from the start.</summary>
	private void Awake()
	{
		Commit();
	}

	public void Commit()
	{
		shownText = text;
		shownColor = color;
	}
}
