/*
 * Create builds a pickup with a disabled trigger sphere. Activate, given its info, sets the radius
 * and turns the sphere on, and Deactivate turns it off. While it is on, each collider entering the
 * sphere is passed with the pickup to the static HandlePickup handlers, which all pickups share.
 */
using UnityEngine;

/// <summary>
/// A pickup on a trigger sphere: while active, whatever collider enters the sphere is reported
/// through the static HandlePickup.
/// </summary>
public class NoPickup : MonoBehaviour
{
	public delegate void OnPickup(NoPickup inPickup, GameObject inGameObject);

	public static event OnPickup HandlePickup;

	private SphereCollider mCollider;

	private NoPickupInfo mInfo;

	private bool mIsActive;

	/// <summary>
	/// Pickups must come from here, since this is what sets mCollider, which Activate and
	/// Deactivate both use.
	/// </summary>
	public static NoPickup Create()
	{
		GameObject go = new GameObject("NoPickup");
		SphereCollider collider = go.AddComponent<SphereCollider>();
		collider.isTrigger = true;
		collider.enabled = false;
		NoPickup pickup = go.AddComponent<NoPickup>();
		pickup.mCollider = collider;
		return pickup;
	}

	public NoPickupInfo info
	{
		get { return mInfo; }
	}

	public bool isActive
	{
		get { return mIsActive; }
	}

	public Vector3 pos
	{
		get { return transform.position; }
	}

	public void Activate(NoPickupInfo inInfo)
	{
		mInfo = inInfo;
		// A null info deactivates the pickup rather than failing.
		mIsActive = inInfo != null;
		mCollider.enabled = mIsActive;

		if (mIsActive)
			mCollider.radius = inInfo.radius;
	}

	public void Deactivate()
	{
		mIsActive = false;
		mCollider.enabled = false;
	}

	private void OnTriggerEnter(Collider inOther)
	{
		if (mIsActive && HandlePickup != null)
			HandlePickup(this, inOther.gameObject);
	}
}
