/*
 * Builds the wave surface as a 30-column, 50-row plane in which each vertex is the sum of a point
 * on a cross-section line and a point on a path line, then scrolls its texture every frame. Start
 * builds the mesh after Awake has created the plane. When mIsSingleMesh is false, the mesh is
 * copied into a far plane and a near plane that share the split row, and the original mesh is
 * destroyed. Update scrolls the material's v offset, shifts each row's u by its WaveUvInfo once a
 * barrel is known, and writes the UVs to whichever meshes exist.
 */
using UnityEngine;

public class WaveRenderer : MonoBehaviour
{
	// <summary>
	// The number of columns in the wave mesh
	// </summary>
	private const int kColumnCount = 30;
	
	// <summary>
	// The number of rows in the wave mesh
	// </summary>
	private const int kRowCount = 50;
	
	public bool mIsSingleMesh = true;
	
	public Material mMaterial;
	private Barrel mBarrel;
	private float mUStep;
	private float mWaveStartZ;
	private float mWaveSplitZ;
	private float mWaveEndZ;
	private float mVel;
	private float mVelMultiplier;
	private int mWaveSplitRowIndex;

	private Mesh mWaveMesh;
	private Mesh mWaveMesh2;
	private Mesh mWaveMeshNear;
	private Mesh mWaveMeshFar;
	private NoPlane mPlane;
	private Vector2 mMaterialOffset;
	private Vector2[] mWaveUVs;
	private Vector2[] mWaveUVsNear;
	private Vector2[] mWaveUVsFar;
	private WaveUvInfo[] mWaveUvInfos;

	void Awake()
	{
		mVelMultiplier = 1f;
		// These literal sizes match kColumnCount and kRowCount, which InitMesh and Update use to
		// index this plane.
		mPlane = NoPlane.Create("WavePlane", 30, 50, 1f, NoPlane.TriangleDir.kRightLeft);
	}
	
	// Use this for initialization
	void Start () 
	{
		InitMesh();

		if(!mIsSingleMesh)
		{
			InitSplitWaveMesh();
		}
		
		Surfing.sInstance.HandleLevelChange += OnLevelChange;
		Surfing.sInstance.HandleBarrelStart += OnBarrelStart;
		Surfing.sInstance.HandleBarrelEnd += OnBarrelEnd;
	}
	
	/// <summary>
	/// Initializes the mesh.
	/// </summary>
	private void InitMesh()
	{
		NoLine cross_line = Config.sInstance.mMeshCrossLine;
		NoLine path_line = Config.sInstance.mMeshLine;
		
		NoLinePoint cross_line_point = NoLinePoint.Create("CrossPoint", cross_line);
		NoLinePoint path_line_point = NoLinePoint.Create("WaveMeshPathPoint", path_line);
		NoLinePoint wave_path_line_point = NoLinePoint.Create("WavePathPoint", Config.sInstance.mGameLine);
		
		Vector3 pos;
		Vector2 uv;
		Vector3[] verts;
		Color[] colors;
		
		float z_step;
		
		int vi;
		
		System.Collections.Generic.List<WaveUvInfo> wave_uv_infos = new System.Collections.Generic.List<WaveUvInfo>();
		
		float step_0;
		float step_1;
		
		int mesh_row_count;
		int mesh_row_count_2;

		// Dividing by the column count minus one puts column 0 at the cross line's start and the
		// last column at its end.
		z_step = cross_line.distance / (float)(kColumnCount - 1);
		
		mMaterialOffset = new Vector2(0f, 0f);
		
		// The first 12 rows spread over the part of the mesh line that is longer than the game
		// line, and the other 38 rows cover the game line's length. Row 12 lands at the difference
		// of the two distances, and 37 steps of step_1 then carry row 49 to the mesh line's full
		// distance.
		mesh_row_count = 12;
		mesh_row_count_2 = kRowCount - mesh_row_count;
		
		step_0 = (path_line.distance - Config.sInstance.mGameLine.distance) / mesh_row_count;
		step_1 = Config.sInstance.mGameLine.distance / (mesh_row_count_2 - 1);
		
		// set positions
		mWaveStartZ = Config.sInstance.mMeshLine.firstPoint.z;
		mWaveSplitZ = Config.sInstance.mGameLine.firstPoint.z;
		mWaveEndZ = Config.sInstance.mGameLine.lastPoint.z;
		mWaveUvInfos = new WaveUvInfo[kRowCount];
		
		mUStep = 1f / (float)(kColumnCount - 1);
		
		mWaveMesh = mPlane.mesh;
		
		// start at the end of the path (offscreen)
		verts = mWaveMesh.vertices;
		colors = mWaveMesh.colors;
		mWaveUVs = mWaveMesh.uv;
		path_line_point.Reset();
		
		for(int row=0; row<kRowCount; row++)
		{
			cross_line_point.Reset();
			
			for(int col=0; col<kColumnCount; col++)
			{
				vi = NoPlane.GetVertIndex(col, row, kRowCount);
				
				verts[vi] = cross_line_point.pos;
				verts[vi] += path_line_point.pos;
				cross_line_point.TranslateAlongLine(z_step);
			}
			
			// One WaveUvInfo is recorded per row from that row's path z before the point moves on,
			// so Update can index mWaveUvInfos by row.
			wave_uv_infos.Add(new WaveUvInfo(mWaveStartZ, mWaveSplitZ, mWaveEndZ, path_line_point.pos.z));
			
			if(row < mesh_row_count)
			{
				path_line_point.TranslateAlongLine(step_0);
			}
			else
			{
				path_line_point.TranslateAlongLine(step_1);
			}
		}
		
		mWaveUvInfos = wave_uv_infos.ToArray();
		
		mPlane.mesh.vertices = verts;
		
		// set uvs
		float top_line_z;
		float bottom_line_z;
		float line_length;
		
		Vector2 v;
		Vector3 pt;

		top_line_z = Config.sInstance.mMeshLine.firstPoint.z;
		bottom_line_z = Config.sInstance.mMeshLine.lastPoint.z;
		line_length = top_line_z - bottom_line_z;
		
		for(int row=0; row<kRowCount; row++)
		{
			for(int col=0; col<kColumnCount; col++)
			{
				vi = NoPlane.GetVertIndex(col, row, kRowCount);
				pt = verts[vi];
				v = mWaveUVs[vi];
				// v runs from 0 at the mesh line's first z to 1 at its last z. For example, top
				// 10, bottom -40 and a vertex at -15 give 25/50 = 0.5.
				v.y = (top_line_z - pt.z)/line_length;
				mWaveUVs[vi] = v;
			}
		}
		
		mWaveMesh.uv = mWaveUVs;
		
		// set colors
		Color wave_color;
		for(int col=0; col<kColumnCount; ++col)
		{
			// Color varies only by column, with fractions from 0 up to 29/30, so every row in a
			// column shares it.
			wave_color = NoUtil.GetColor(Surfing.sInstance.mConfig.mColors, (float)col/(float)kColumnCount);
			
			for(int row=0; row<kRowCount; row++)
			{
				colors[NoPlane.GetVertIndex(col, row, kRowCount)] = wave_color;
			}
		}
		
		mWaveMesh.colors = colors;
		
		float row_z;
		// The split row is the first row whose column-0 z falls below the game line's first z; if
		// no row does, it stays 0.
		for(int row=0; row<kRowCount; row++)
		{
			row_z = verts[NoPlane.GetVertIndex(0, row, kRowCount)].z;
			
			if(row_z < mWaveSplitZ)
			{
				mWaveSplitRowIndex = row;
				break;
			}
		}
		
		mPlane.mesh.RecalculateBounds();
		mPlane.mesh.RecalculateNormals();
		
		mPlane.gameObject.isStatic = true;

		// The material is copied so the per-frame offset changes touch only this copy, which
		// OnDestroy destroys.
		mMaterial = Object.Instantiate(Config.sInstance.mWaveMaterial) as Material;
		mMaterial.mainTextureOffset = Vector2.zero;
		mPlane.meshRenderer.material = mMaterial;
		
		Destroy(cross_line_point.gameObject);
		Destroy(path_line_point.gameObject);
		Destroy(wave_path_line_point.gameObject);
	}
	
	/// <summary>
	/// Inits the mesh lod
	/// </summary>
	private void InitSplitWaveMesh()
	{
		Color[] colors = mWaveMesh.colors;
		
		float split_offset = 10f;
		
		int index;
		int i = 0;
		
		NoPlane p;
		
		Vector3[] verts;
		Vector3[] verts0;
		
		Vector2[] uvs;
		Vector2[] uvs0;
		
		Color[] colors0;
	
		Vector3[] wave_verts = mWaveMesh.vertices;
		Vector2[] wave_uvs = mWaveMesh.uv;
	
		// The far plane is moved 10 along z and its copied vertices are moved back by
		// split_offset, so they keep their original world positions.
		p = NoPlane.Create("WavePlaneFar", kColumnCount, mWaveSplitRowIndex+1, 1f, NoPlane.TriangleDir.kLeftRight);
		p.gameObject.transform.Translate(0f, 0f, 10f);
		p.meshRenderer.material = Surfing.sInstance.mConfig.mWaveMaterial;
		
		mWaveMeshFar = p.mesh;
		
		verts = p.mesh.vertices;
		uvs = p.mesh.uv;
		colors0 = p.mesh.colors;
		
		// Vertices are written to consecutive slots column by column, with each column's rows in
		// order.
		for(int col=0; col<kColumnCount; ++col)
		{
			for(int row=0; row<mWaveSplitRowIndex + 1; ++row)
			{
				index = NoPlane.GetVertIndex(col, row, kRowCount);
				
				verts[i] = wave_verts[index];
				verts[i].z -= split_offset;
				
				uvs[i] = wave_uvs[index];
				colors0[i] = colors[index];
				i++;
			}
		}
		
		p.mesh.vertices = verts;
		p.mesh.uv = uvs;
		p.mesh.colors = colors0;
		mWaveUVsFar = uvs;
		
		i = 0;
		
		p = NoPlane.Create("WavePlaneNear", kColumnCount, kRowCount - mWaveSplitRowIndex, 1f, NoPlane.TriangleDir.kLeftRight);
		p.meshRenderer.material = Surfing.sInstance.mConfig.mWaveMaterial;
		mWaveMeshNear = p.mesh;
		
		verts0 = p.mesh.vertices;
		uvs0 = p.mesh.uv;
		colors0 = p.mesh.colors;
		
		for(int col=0; col<kColumnCount; ++col)
		{
			// Starting at the split row rather than after it makes the near plane repeat the far
			// plane's last row, so the seam lines up.
			for(int row=mWaveSplitRowIndex; row<kRowCount; ++row)
			{
				index = NoPlane.GetVertIndex(col, row, kRowCount);
				
				verts0[i] = wave_verts[index];
				uvs0[i] = wave_uvs[index];
				colors0[i] = colors[index];
				i++;
			}
		}
		
		p.mesh.vertices = verts0;
		p.mesh.uv = uvs0;
		p.mesh.colors = colors0;
		mWaveUVsNear = uvs0;
		
		// After this only the far and near meshes receive UVs, so mIsSingleMesh has to stay false
		// once this has run.
		Destroy(mWaveMesh);
	}
	
	private void OnBarrelEnd()
	{
		mVelMultiplier = 1f;
	}
	
	private void OnBarrelStart(Barrel inBarrel)
	{
		// mBarrel is kept after the barrel ends, so Update keeps feeding its percent and state to
		// the row infos.
		mBarrel = inBarrel;
		mVelMultiplier = 1.5f;
	}

	void OnDestroy()
	{
		GameObject.DestroyImmediate(mMaterial);
	}
	
	private void OnLevelChange(params object[] inArgs)
	{
		mVel = Config.kLevelVel[(int)inArgs[0]];
	}

	void Update()
	{
		// The v offset decreases with speed, the barrel multiplier and the material's y repeat,
		// and % 1 wraps it within (-1, 0].
		mMaterialOffset.y -= mVel * 0.035f * Time.deltaTime * mVelMultiplier * Config.sInstance.mWaveMaterialYRepeat;
		mMaterialOffset.y = mMaterialOffset.y % 1f;
		mMaterial.mainTextureOffset = mMaterialOffset;
		
		int index;
		Vector2 uv;
		
		if(mBarrel != null)
		{
			for(int i=0; i<mWaveUvInfos.Length; ++i)
			{
				mWaveUvInfos[i].Update(mBarrel.percent, mBarrel.state);
			}
		}
		
		for(int col=0; col<kColumnCount; ++col)
		{
			for(int row=0; row<kRowCount; ++row)
			{
				index = NoPlane.GetVertIndex(col, row, kRowCount);
				uv = mWaveUVs[index];
				// u is the column's even share plus the row's shift, clamped to the range 0.01 to
				// 0.995. For example, column 29 with no shift gives 1.0, which is clamped to
				// 0.995.
				uv.x = col * mUStep;
				uv.x += mWaveUvInfos[row].mU;
				
				if(uv.x > 0.995f)
				{
					uv.x = 0.995f;
				}
				else if(uv.x < 0.01f)
				{
					uv.x = 0.01f;
				}
				
				mWaveUVs[index] = uv;
				
				// Split meshes take the rows they were built from; both hold the split row.
				if(!mIsSingleMesh && row <= mWaveSplitRowIndex)
				{
					mWaveUVsFar[NoPlane.GetVertIndex(col, row, mWaveSplitRowIndex + 1)] = uv;
				}
				if(!mIsSingleMesh && row >= mWaveSplitRowIndex)
				{
					mWaveUVsNear[NoPlane.GetVertIndex(col, row - mWaveSplitRowIndex, kRowCount - mWaveSplitRowIndex)] = uv;
				}
			}
		}
		
		if(mIsSingleMesh)
		{
			mWaveMesh.uv = mWaveUVs;
		}
		else
		{
			mWaveMeshFar.uv = mWaveUVsFar;
			mWaveMeshNear.uv = mWaveUVsNear;
		}
	}
}
