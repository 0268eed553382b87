using UnityEngine;

/// <summary>
/// A point that travels along a line, held between its first point and its length. The point's
/// own transform is kept at its position.
/// </summary>
public class NoLinePoint : MonoBehaviour
{
	private NoLine mLine;
	private float mDistance;

	/// <summary>
	/// Makes a point on a new object under the line's object, so that what hangs from the point
	/// rides along when the line moves.
	/// </summary>
	public static NoLinePoint Create(string inName, NoLine inLine)
	{
		GameObject gameObject = new GameObject(inName);
		gameObject.transform.parent = inLine.transform;

		NoLinePoint point = gameObject.AddComponent<NoLinePoint>();
		point.line = inLine;
		return point;
	}

	public NoLine line
	{
		get { return mLine; }
		set
		{
			mLine = value;
			Place();
		}
	}

	/// <summary>
	/// Distance from the line's first point.
	/// </summary>
	public float distance
	{
		get { return mDistance; }
	}

	/// <summary>
	/// World position at the point's distance.
	/// </summary>
	public Vector3 pos
	{
		get { return mLine.GetPos(mDistance); }
	}

	public bool isAtEnd
	{
		get { return mDistance >= mLine.distance; }
	}

	public void Reset()
	{
		mDistance = 0f;
		Place();
	}

	public void TranslateAlongLine(float inDistance)
	{
		mDistance = Mathf.Clamp(mDistance + inDistance, 0f, mLine.distance);
		Place();
	}

	/// <summary>
	/// Puts the point at inPercent of the line's length from its first point.
	/// </summary>
	public void TranslatePercentOfLine(float inPercent)
	{
		mDistance = Mathf.Clamp01(inPercent) * mLine.distance;
		Place();
	}

	/// <summary>
	/// Unit normal of the segment the point is on: the segment's direction crossed with inAxis.
	/// </summary>
	public Vector3 GetNormal(Vector3 inAxis)
	{
		return Vector3.Cross(mLine.GetDir(mDistance), inAxis).normalized;
	}

	private void Place()
	{
		transform.position = pos;
	}
}
