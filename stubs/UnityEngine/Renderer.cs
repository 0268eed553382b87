// Stand-in for UnityEngine.Renderer (Unity 4): whether an object is shown, and its material.
namespace UnityEngine
{
	/// <summary>Base of the renderers; enabled is what a player would see.</summary>
	public class Renderer : Component
	{
		private Material mMaterial;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return mMaterial; }
			set { mMaterial = value; }
		}

		/// <summary>This renderer's own material: on first read a copy of the shared one, which then stays.</summary>
		public Material material
		{
			get
			{
				if (mMaterial != null && !ReferenceEquals(mMaterial.mOwner, this))
				{
					mMaterial = (Material)Instantiate(mMaterial);
					mMaterial.mOwner = this;
				}
				return mMaterial;
			}
			set
			{
				mMaterial = value;
				if (value != null)
				{
					value.mOwner = this;
				}
			}
		}
	}
}
