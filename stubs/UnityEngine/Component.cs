// Stand-in for UnityEngine.Component (Unity 4): the part of a GameObject that scripts and engine parts share.
using System;

namespace UnityEngine
{
	/// Base of everything attached to a GameObject.
	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject
		{
			get { return mGameObject; }
		}

		public Transform transform
		{
			get { return mGameObject.mTransform; }
		}

		public Renderer renderer
		{
			get { return mGameObject.renderer; }
		}

		public Rigidbody rigidbody
		{
			get { return mGameObject.rigidbody; }
		}

		public override string name
		{
			get { return mGameObject.name; }
			set { mGameObject.name = value; }
		}

		public string tag
		{
			get { return mGameObject.tag; }
			set { mGameObject.tag = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return mGameObject.GetComponent<T>();
		}

		public Component GetComponent(Type inType)
		{
			return mGameObject.GetComponent(inType);
		}

		public void SendMessage(string inMethodName)
		{
			mGameObject.SendMessage(inMethodName);
		}
	}
}
