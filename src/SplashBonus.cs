/*
 * A poolable pickup launched by physics. Spawn places it, turns on simulation and applies an
 * impulse. AliveUpdate then adds its own gravity every fixed step until it drops below
 * kDeathHeight. If a NoButton is attached, pressing it raises the static HandleSplashBonus event
 * with the points and position. Kill parks it out of play, kinematic, ready for the next Spawn.
 */
using UnityEngine;
using System.Collections;

public class SplashBonus : MonoBehaviour
{
	//============================================================================
	public delegate void OnSplashBonus (int inPoints, Vector3 inPos);
	/// <summary>
	/// Static, so one subscriber receives presses from every instance.
	/// </summary>
	public static event OnSplashBonus HandleSplashBonus;

	//============================================================================
	private const float kDeathHeight = -2.0f;
	
	//============================================================================
	private bool mIsButton;
	private bool mIsAlive;
	/// <summary>
	/// Replaced on every Spawn; this value applies only before the first one.
	/// </summary>
	private int mPoints = 100;
	private NoButton mButton;
	private NoDynamicTextMesh mTextMesh;

	private Rigidbody mRigidBody;
	private Transform mTransform;

	/// <summary>
	/// With mass 0.1, this force gives a downward acceleration of 18 units/s².
	/// </summary>
	private static readonly Vector3 kGravity = new Vector3 (0.0f, -1.8f, 0.0f);
	
	//============================================================================
	private void Awake ()
	{
		// The object must already have a Rigidbody; Awake configures it but does not add one.
		mRigidBody = rigidbody;

		mRigidBody.isKinematic = true;
		// Built-in gravity is off; kGravity in AliveUpdate is the only pull.
		mRigidBody.useGravity = false;
		mRigidBody.mass = 0.1f;

		mButton = GetComponent<NoButton> ();
		if (mButton != null)
		{
			mIsButton = true;
			mButton.HandleButtonTriggered += OnButton;
			mButton.mDelay = 0.0f;
			// Objects with a button need the child path Up/TextPoints holding a NoDynamicTextMesh.
			mTextMesh = transform.FindChild ("Up/TextPoints").GetComponent<NoDynamicTextMesh> ();
		}
		
		mTransform = transform;
	}
	
	//============================================================================
	private IEnumerator AliveUpdate ()
	{
		while (mIsAlive == true)
		{
			yield return new WaitForFixedUpdate ();

			mRigidBody.AddForce (kGravity, ForceMode.Force);

			// Falling below -2 ends the life; Kill then parks the object at y -10.
			if (mTransform.position.y < kDeathHeight)
			{
				Kill ();
			}
		}
	}

	//============================================================================
	private void Kill ()
	{
		mIsAlive = false;
		mRigidBody.isKinematic = true;
		mTransform.position = new Vector3 (0.0f, -10.0f, 0.0f);

		if (mIsButton == true)
		{
			mButton.SetMode (NoButton.DisplayMode.kOff);
		}
	}
	
	//============================================================================
	public void Spawn (int inPoints, float inForce, float inForceVariation, Vector3 inDir, Vector3 inStartPos)
	{
		// With force 0.8 and variation 0.2, the impulse magnitude is 0.6 to 1.0, a speed change of
		// 6 to 10 units/s at mass 0.1 for a unit direction.
		inForce += Random.Range (-inForceVariation, inForceVariation);

		mIsAlive = true;
		mTransform.position = inStartPos;
		mRigidBody.isKinematic = false;
		mRigidBody.AddForce (inForce * inDir, ForceMode.Impulse);
		mPoints = inPoints;
		
		if (mIsButton == true)
		{
			mButton.SetMode (NoButton.DisplayMode.kOn);
			mTextMesh.SetText (inPoints.ToString ());
		}
		
		// Stops the loop from an earlier spawn so a reused object never runs two gravity loops.
		StopAllCoroutines ();
		StartCoroutine (AliveUpdate ());
	}
	
	//============================================================================
	private void OnButton ()
	{
		if (HandleSplashBonus != null)
		{
			HandleSplashBonus.Invoke (mPoints, mTransform.position);
		}
		
		Kill ();
	}
}
