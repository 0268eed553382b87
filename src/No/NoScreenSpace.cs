using UnityEngine;

/// <summary>
/// Keeps an object at a viewport position (0 to 1 across and up) of its camera; its own depth
/// stays.
/// </summary>
public class NoScreenSpace : MonoBehaviour
{
	public Vector3 mPos;
	public Camera mCamera;

	private void Start()
	{
		SetPos(mPos);
	}

	public void SetPos(Vector3 inPos)
	{
		mPos = inPos;
		Camera camera = mCamera != null ? mCamera : Camera.main;
		Vector3 pos = camera.ViewportToWorldPoint(inPos);
		pos.z = transform.position.z;
		transform.position = pos;
	}
}
