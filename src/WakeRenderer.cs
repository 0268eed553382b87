/*
 * Draws a two-column, ten-row ribbon mesh that trails the player along the player's line, with a
 * particle emitter on each edge. Each Update records the player's line distance and a warble
 * offset in sample arrays. The samples shift down one slot for every kSampleDis the wave travels,
 * and each row is placed by interpolating between neighbouring samples. Speed comes from the
 * level-change event and is raised by 1.5 during a barrel. The material is an instance that is
 * destroyed on the game's fini event.
 */
using UnityEngine;

public class WakeRenderer
{
	// <summary>
	// The direction the warble moves
	// </summary>
	private enum WarbleDir
	{
		kForward,
		kBackward
	}
	
	private const float kRowDis = 1f;
	private const float kSampleDis = 1f;
	private const float kMaterialVelMultiplier = 0.25f;
	
	// <summary>
	/// The number of columns in the plane mesh
	// </summary>
	private const int kColumnCount = 2;
	
	// <summary>
	// The number of rows in the plane mesh
	// </summary>
	private const int kRowCount = 10;
	
	// <summary>
	// The number of elements in the sample line arrays
	// </summary>
	private const int kSampleCount = kRowCount + 1;
	
	private Config.Dir mDir;
	
	private float mDis;
	private float mEdgeDis;	
	private float mEdgeDisHalf;
	
	private float mVel;
	private float mVelMultiplier;
	
	private float mParticleMinEmission;
	private float mParticleMaxEmission;
	private float mVertOffsetDis;
	
	// <summary>
	// The sample line for the top and bottom
	// </summary>
	private float[] mSampleLineDis;
	
	private float[] mSampleLineWarble;
	private NoLinePoint mFaceLinePoint;
	
	private Mesh mMesh;
	private Material mMaterial;
	private Player mPlayer;
	private NoPlane mPlane;
	private ParticleEmitter mLeftParticle;
	private ParticleEmitter mRightParticle;
	private Transform mTransform;
	private Transform mLeft;
	private Transform mRight;
	
	private Vector2 mMaterialOffset;
	
	// <summary>
	// The vert array we'll update every frame
	// </summary>
	private Vector3[] mVerts;
	
	private NoWarble mWarble;
	
	public WakeRenderer(Transform inTransform)
	{
		mLeft = inTransform.FindChild("Left");
		mRight = inTransform.FindChild("Right");
		
		mVertOffsetDis = Vector3.Distance(inTransform.position, mLeft.transform.position);
		
		// mEdgeDis is the wake's width: Update places column 1 this far back along the line from
		// column 0, and half of it centres the ribbon.
		mEdgeDis = Vector3.Distance(mLeft.position, mRight.position);
		mEdgeDisHalf = mEdgeDis * 0.5f;
		mPlayer = Surfing.sInstance.player;
		mWarble = new NoWarble(Config.kWarbleWidth, Config.kWarbleHeight, 0f);
		mVelMultiplier = 1f;

		Transform left_emitter_t = inTransform.FindChild("LeftParticle");
		GameObject left_emitter_o = Object.Instantiate(Surfing.sInstance.mConfig.mWakeParticlePrefab) as GameObject; 
		left_emitter_o.transform.parent = left_emitter_t;	
		left_emitter_o.transform.localPosition = Vector3.zero;
		left_emitter_o.name = "Emitter";
		mLeftParticle = left_emitter_o.GetComponent<ParticleEmitter>();

		Transform right_emitter_t = inTransform.FindChild("RightParticle");
		GameObject right_emitter_o = Object.Instantiate(Surfing.sInstance.mConfig.mWakeParticlePrefab) as GameObject; 
		right_emitter_o.transform.parent = right_emitter_t;	
		right_emitter_o.transform.localPosition = Vector3.zero;
		right_emitter_o.name = "Emitter";
		mRightParticle = right_emitter_o.GetComponent<ParticleEmitter>();

		// Both emitters come from the same prefab, so the right one's x velocity is mirrored to
		// make it spray the other way.
		Vector3 v = mRightParticle.worldVelocity;
		v.x *= -1f;

		mRightParticle.worldVelocity = v;

		// The prefab's emission range is kept as the full-strength reference that Update scales by
		// the distance from the goal.
		mParticleMinEmission = mRightParticle.minEmission;
		mParticleMaxEmission = mRightParticle.maxEmission;
		mPlane = NoPlane.Create("Wake", kColumnCount, kRowCount, kRowDis, NoPlane.TriangleDir.kRightLeft);
		
		// create wake material
		mMaterial = Object.Instantiate(Config.sInstance.mWakeMaterial) as Material;
		mMaterialOffset = Vector2.zero;
		mPlane.meshRenderer.material = mMaterial;
		mMesh = mPlane.mesh;
		mVerts = mMesh.vertices;
		
		// set alpha channel to 0 for first row
		Color c = Color.white;
		Color[] colors = mMesh.colors;
		int index_0;
		int index_1;
		
		// Row 0 is fully transparent and the other rows are opaque, which fades the wake's leading
		// edge.
		for (int i = 0; i < kRowCount; ++i)
		{
			index_0 = NoPlane.GetVertIndex(0, i, kRowCount);
			index_1 = NoPlane.GetVertIndex(1, i, kRowCount);
			
			if (i == 0)
			{
				c.a = 0f;
			}
			else
			{
				c.a = 1f;
			}
			
			colors[index_0] = c;
			colors[index_1] = c;
		}

		mMesh.colors = colors;

		mDir = Config.sInstance.mDir;
		mTransform = inTransform;
		mSampleLineDis = new float[kSampleCount];
		mSampleLineWarble = new float[kSampleCount];
		mFaceLinePoint = NoLinePoint.Create("WakeFaceLinePoint", Surfing.sInstance.player.line);
		
		NoGameManager.sInstance.HandleFini += OnFini;
		Surfing.sInstance.HandleLevelChange += OnLevelChange;
		Surfing.sInstance.HandleBarrelEnd += OnBarrelEnd;
		Surfing.sInstance.HandleBarrelStart += OnBarrelStart;
	}
	
	private void OnBarrelStart(Barrel inBarrel)
	{
		mVelMultiplier = 1.5f;
	}
	
	private void OnBarrelEnd()
	{
		mVelMultiplier = 1f;
	}

	private void OnFini()
	{
		GameObject.DestroyImmediate(mMaterial);
	}
	
	private void OnLevelChange(params object[] inArgs)
	{
		// mVel stays zero until this event fires, so the wake neither advances nor scrolls before
		// then. The first argument is the level index into Config.kLevelVel.
		mVel = Config.kLevelVel[(int)inArgs[0]];
	}
	
	public void Update(float inNormalizedDistanceFromGoal, Vector3 inUp)
	{
		// d is how far the wave moves this frame; mDis accumulates it to decide when the sample
		// history steps.
		float d = mVel * Time.deltaTime * mVelMultiplier;
		Vector3 left = Vector3.Cross(inUp, Vector3.forward);
		
		mSampleLineDis[0] = mPlayer.distance;
		mSampleLineWarble[0] = mWarble.GetHeight(mVel * Time.deltaTime);
		
		mDis += d;
		
		// At most one shift happens per frame, even if d exceeds kSampleDis, and the remainder
		// stays in mDis. After a shift, slots 0 and 1 hold the same values. Walking from the end
		// means each value is copied before it is overwritten.
		if(mDis >= kSampleDis)
		{
			mDis -= kSampleDis;
			
			for(int i=mSampleLineDis.Length-1; i>0; --i)
			{
				mSampleLineDis[i] = mSampleLineDis[i-1];
				mSampleLineWarble[i] = mSampleLineWarble[i-1];
			}
		}
		
		// update wave mesh vert positions based off the value
        float local_dis;
        float local_warble;
		float face_line_pos_z = mFaceLinePoint.pos.z;
        float percent;
        int vi;
        Vector3 pos;
		
        for (int i = 0; i < kRowCount; ++i)
        {
			if(i == 0)
			{
				local_dis = mSampleLineDis[0];
				local_warble = mSampleLineWarble[0];
			}
			else
			{
                // percent is how far the wave has moved toward the next shift, and it is 0 just
                // after a shift. Example: mDis 0.25 makes row 3 equal to 0.75 of sample 3 plus
                // 0.25 of sample 2, so rows glide rather than jump at each shift.
                percent = mDis / kSampleDis;
				
				local_dis = Mathf.Lerp(mSampleLineDis[i], mSampleLineDis[i-1], percent);
				local_warble = Mathf.Lerp(mSampleLineWarble[i], mSampleLineWarble[i-1], percent);
			}

			local_dis += local_warble;
            local_dis += mEdgeDisHalf;
			// Each later row is pushed a further 0.125 along the line, so row 9 gains 1.125.
			local_dis += i * 0.125f;

            vi = NoPlane.GetVertIndex(0, i, kRowCount);

			// The point is reset and moved to the row's distance for every row, and column 1 then
			// steps back from that spot, so the order of the two translations matters.
			mFaceLinePoint.Reset();
			mFaceLinePoint.TranslateAlongLine(local_dis);

			pos = mFaceLinePoint.pos;
			// The line's z is replaced: row 0 takes the face point's z read before the loop, and
			// each later row sits 1 less.
			pos.z = face_line_pos_z;

			mVerts[vi] = pos;
			
			vi = NoPlane.GetVertIndex(1, i, kRowCount);
			
			mFaceLinePoint.TranslateAlongLine(-mEdgeDis);
			
			pos = mFaceLinePoint.pos;
			pos.z = face_line_pos_z;
			
			mVerts[vi] = pos;

			face_line_pos_z -= 1f;
        }

        mMesh.vertices = mVerts;
		
		// update material
		mMaterialOffset.y -= mVel * kMaterialVelMultiplier * Time.deltaTime;
		// C#'s % keeps the sign, so the decreasing offset wraps within (-1, 0].
		mMaterialOffset.y %= 1f;
		
		mMaterial.mainTextureOffset = mMaterialOffset;

		// The sign of the goal distance chooses which edge emits, and its magnitude scales the
		// stored emission, so 0.5 gives half strength. Zero takes this first branch and, through
		// the multiplication, silences both emitters. The two branches mirror each other for each
		// goal direction.
		if(inNormalizedDistanceFromGoal >= 0f)
		{	
			switch(mDir)
			{
			// if the goal is to our left
			case Config.Dir.kLeft:
				mRightParticle.minEmission = inNormalizedDistanceFromGoal * mParticleMinEmission;
				mRightParticle.maxEmission = inNormalizedDistanceFromGoal * mParticleMaxEmission;
				mLeftParticle.minEmission = 0f;
				mLeftParticle.maxEmission = 0f;
				break;
				
			// if the goal is to our right
			case Config.Dir.kRight:
				mLeftParticle.minEmission = inNormalizedDistanceFromGoal * mParticleMinEmission;
				mLeftParticle.maxEmission = inNormalizedDistanceFromGoal * mParticleMaxEmission;
				mRightParticle.minEmission = 0f;
				mRightParticle.maxEmission = 0f;
				break;
			}
		}
		else
		{
			switch(mDir)
			{
			// if the goal is to our left
			case Config.Dir.kLeft:
				mLeftParticle.minEmission = -inNormalizedDistanceFromGoal * mParticleMinEmission;
				mLeftParticle.maxEmission = -inNormalizedDistanceFromGoal * mParticleMaxEmission;
				mRightParticle.minEmission = 0f;
				mRightParticle.maxEmission = 0f;
				break;
				
			// if the goal is to our right
			case Config.Dir.kRight:
				mRightParticle.minEmission = -inNormalizedDistanceFromGoal * mParticleMinEmission;
				mRightParticle.maxEmission = -inNormalizedDistanceFromGoal * mParticleMaxEmission;
				mLeftParticle.minEmission = 0f;
				mLeftParticle.maxEmission = 0f;
				break;
			}
		}
	}
}
