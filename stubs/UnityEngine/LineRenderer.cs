// Stand-in for UnityEngine.LineRenderer (Unity 4): a drawn polyline; its points are kept for reading.
namespace UnityEngine
{
	/// <summary>Keeps the vertex count and positions the game sets.</summary>
	public class LineRenderer : Renderer
	{
		private Vector3[] mPositions = new Vector3[0];

		/// <summary>The points as set, in order.</summary>
		public Vector3[] positions
		{
			get { return mPositions; }
		}

		public void SetVertexCount(int inCount)
		{
			System.Array.Resize(ref mPositions, inCount);
		}

		public void SetPosition(int inIndex, Vector3 inPosition)
		{
			mPositions[inIndex] = inPosition;
		}
	}
}
