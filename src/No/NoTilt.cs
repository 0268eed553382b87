using UnityEngine;

/// <summary>
/// The device's tilt as its accelerometer reads it.
/// </summary>
public class NoTilt : MonoBehaviour
{
	public Vector3 acceleration
	{
		get { return Input.acceleration; }
	}
}
