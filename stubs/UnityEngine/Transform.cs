// Stand-in for UnityEngine.Transform (Unity 4): position, rotation and scale in a parent hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
	/// Local position, rotation and scale under a parent; world values are worked out from the chain.
	public sealed class Transform : Component
	{
		internal Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();
		internal Vector3 mLocalPosition = Vector3.zero;
		internal Quaternion mLocalRotation = Quaternion.identity;
		internal Vector3 mLocalScale = new Vector3(1, 1, 1);

		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return mLocalRotation.eulerAngles; }
			set { mLocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * new Vector3(1, 0, 0); }
		}

		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if (mParent != null)
				{
					mParent.mChildren.Remove(this);
				}
				mParent = value;
				if (value != null)
				{
					value.mChildren.Add(this);
				}
				position = pos;
				rotation = rot;
				mLocalScale = value == null ? scale : Vector3.Scale(scale, Invert(value.lossyScale));
			}
		}

		public Transform root
		{
			get { return mParent == null ? this : mParent.root; }
		}

		public int childCount
		{
			get { return mChildren.Count; }
		}

		public Transform GetChild(int inIndex)
		{
			return mChildren[inIndex];
		}

		public void Translate(Vector3 inTranslation)
		{
			Translate(inTranslation, Space.Self);
		}

		public void Translate(Vector3 inTranslation, Space inRelativeTo)
		{
			position = position + (inRelativeTo == Space.World ? inTranslation : rotation * inTranslation);
		}

		public void Translate(float inX, float inY, float inZ)
		{
			Translate(new Vector3(inX, inY, inZ));
		}

		public void Rotate(float inX, float inY, float inZ)
		{
			mLocalRotation = mLocalRotation * Quaternion.Euler(new Vector3(inX, inY, inZ));
		}

		public Vector3 TransformPoint(Vector3 inPoint)
		{
			// The scale of the whole chain is applied before the rotation of the whole chain.
			// Unity multiplies each level's matrix in turn, so its result differs once an ancestor
			// has a non-uniform scale and a transform below it has a local rotation.
			return position + rotation * Vector3.Scale(lossyScale, inPoint);
		}

		internal Vector3 InverseTransformPoint(Vector3 inPoint)
		{
			return Vector3.Scale(Quaternion.Inverse(rotation) * (inPoint - position), Invert(lossyScale));
		}

		/// The descendant at a path of child names separated by "/", or null.
		public Transform Find(string inPath)
		{
			Transform current = this;
			foreach (string part in inPath.Split('/'))
			{
				current = current.mChildren.Find(t => t.name == part);
				if (current == null)
				{
					return null;
				}
			}
			return current;
		}

		public Transform FindChild(string inPath)
		{
			return Find(inPath);
		}

		internal bool IsUnder(Transform inRoot)
		{
			return this == inRoot || (mParent != null && mParent.IsUnder(inRoot));
		}

		private static Vector3 Invert(Vector3 inV)
		{
			return new Vector3(1 / inV.x, 1 / inV.y, 1 / inV.z);
		}
	}
}
