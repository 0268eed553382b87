using UnityEngine;

/// <summary>
/// A polyline given by local points. Its world points follow its transform: they are worked out
/// from the transform whenever they are read.
/// </summary>
public class NoLine : MonoBehaviour
{
	private Vector3[] mPoints;
	private float mDistance;

	public static NoLine Create(string inName, Vector3[] inPoints)
	{
		NoLine line = new GameObject(inName).AddComponent<NoLine>();
		line.points = inPoints;
		return line;
	}

	/// <summary>
	/// The local points.
	/// </summary>
	public Vector3[] points
	{
		get { return mPoints; }
		set
		{
			mPoints = value;
			mDistance = 0f;

			for (int i = 1; i < mPoints.Length; ++i)
			{
				mDistance += Vector3.Distance(mPoints[i - 1], mPoints[i]);
			}
		}
	}

	public float distance
	{
		get { return mDistance; }
	}

	public Vector3 firstPoint
	{
		get { return transform.TransformPoint(mPoints[0]); }
	}

	public Vector3 lastPoint
	{
		get { return transform.TransformPoint(mPoints[mPoints.Length - 1]); }
	}

	/// <summary>
	/// Brings the world points up to date after the transform moved. They are worked out on every
	/// read, so they already are.
	/// </summary>
	public void ForceWorldUpdate()
	{
	}

	/// <summary>
	/// The world position at inDistance from the first point.
	/// </summary>
	internal Vector3 GetPos(float inDistance)
	{
		float t;
		int i = GetSegment(inDistance, out t);
		return transform.TransformPoint(Vector3.Lerp(mPoints[i], mPoints[i + 1], t));
	}

	/// <summary>
	/// The world direction of the segment at inDistance from the first point.
	/// </summary>
	internal Vector3 GetDir(float inDistance)
	{
		float t;
		int i = GetSegment(inDistance, out t);
		return transform.TransformPoint(mPoints[i + 1]) - transform.TransformPoint(mPoints[i]);
	}

	// The segment that inDistance falls on, and the fraction of it that is covered there.
	private int GetSegment(float inDistance, out float outT)
	{
		int last = mPoints.Length - 2;
		float length;

		for (int i = 0; i < last; ++i)
		{
			length = Vector3.Distance(mPoints[i], mPoints[i + 1]);

			if (inDistance < length)
			{
				outT = inDistance / length;
				return i;
			}

			inDistance -= length;
		}

		length = Vector3.Distance(mPoints[last], mPoints[last + 1]);
		outT = length > 0f ? inDistance / length : 0f;
		return last;
	}
}
