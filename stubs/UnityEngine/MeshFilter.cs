// Stand-in for UnityEngine.MeshFilter (Unity 4): holds the mesh that its object's MeshRenderer shows.
namespace UnityEngine
{
	/// <summary>sharedMesh is the mesh as given; mesh is this filter's own copy, made on first read.</summary>
	public class MeshFilter : Component
	{
		private Mesh mMesh;

		public Mesh sharedMesh
		{
			get { return mMesh; }
			set { mMesh = value; }
		}

		public Mesh mesh
		{
			get
			{
				if (mMesh == null)
				{
					mMesh = new Mesh();
					mMesh.mOwner = this;
				}
				else if (!ReferenceEquals(mMesh.mOwner, this))
				{
					mMesh = (Mesh)Instantiate(mMesh);
					mMesh.mOwner = this;
				}
				return mMesh;
			}
			set
			{
				mMesh = value;
				if (value != null)
				{
					value.mOwner = this;
				}
			}
		}
	}
}
