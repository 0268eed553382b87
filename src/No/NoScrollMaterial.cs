using UnityEngine;

/// <summary>
/// Scrolls its renderer's material texture offset by mVel units a second, kept within 0..1.
/// </summary>
public class NoScrollMaterial : MonoBehaviour
{
	public Vector2 mVel;

	private void Update()
	{
		Material material = renderer.material;
		Vector2 offset = material.mainTextureOffset + mVel * Time.deltaTime;
		offset.x -= Mathf.Floor(offset.x);
		offset.y -= Mathf.Floor(offset.y);
		material.mainTextureOffset = offset;
	}
}
