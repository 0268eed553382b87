// Stand-in for UnityEngine.Material (Unity 4): a named material whose texture offset and scale are kept (nothing is drawn).
namespace UnityEngine
{
	/// <summary>Holds what the game sets on a material; a copy is independent of its original.</summary>
	public class Material : Object
	{
		/// <summary>The renderer whose own instance this is (see Renderer.material).</summary>
		internal Component mOwner;

		public Vector2 mainTextureOffset { get; set; } = Vector2.zero;
		public Vector2 mainTextureScale { get; set; } = Vector2.one;

		internal override Object Copy()
		{
			Material copy = (Material)base.Copy();
			copy.mOwner = null;
			return copy;
		}
	}
}
