// Stand-in for UnityEngine.GameObject (Unity 4): components, activity, Find by name or path, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// A named object holding a Transform and further components.
	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal Transform mTransform;
		internal bool mActiveSelf = true;
		internal bool mIsPrefab;
		internal bool mIsKept;

		/// <summary>
		/// Any string is kept as the tag in this stub, while Unity logs an error when code assigns
		/// a tag that is not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public bool isStatic;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string inName)
		{
			name = inName;
			EngineHost.sObjects.Add(this);
			mTransform = (Transform)AddComponent(typeof(Transform));
		}

		internal GameObject(GameObject inSource)
		{
			name = inSource.name;
			tag = inSource.tag;
			isStatic = inSource.isStatic;
			mActiveSelf = inSource.mActiveSelf;
			EngineHost.sObjects.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return mTransform; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public bool activeSelf
		{
			get { return mActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!mActiveSelf || mIsPrefab || mIsDestroyed)
				{
					return false;
				}
				Transform parent = mTransform.mParent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool inIsActive)
		{
			bool wasActive = activeInHierarchy;
			mActiveSelf = inIsActive;
			if (!wasActive && activeInHierarchy)
			{
				EngineHost.AwakenUnder(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type inType)
		{
			foreach (RequireComponent require in inType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type type in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (type != null && GetComponent(type) == null)
					{
						AddComponent(type);
					}
				}
			}
			Component component = (Component)Activator.CreateInstance(inType, true);
			component.mGameObject = this;
			mComponents.Add(component);
			EngineHost.sComponents.Add(component);
			if (mTransform != null && activeInHierarchy)
			{
				EngineHost.Awaken(new Component[] { component });
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type inType)
		{
			foreach (Component c in mComponents)
			{
				if (inType.IsInstanceOfType(c) && !c.mIsDestroyed)
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// A message that no script on the object defines does nothing here, while Unity's
		/// SendMessage by default logs a "has no receiver" error.
		/// </summary>
		public void SendMessage(string inMethodName)
		{
			foreach (Component c in mComponents.ToArray())
			{
				if (c is MonoBehaviour)
				{
					EngineHost.Call(c, inMethodName);
				}
			}
		}

		public static GameObject Find(string inName)
		{
			List<GameObject> found = FindAll(inName);
			return found.Count > 0 ? found[0] : null;
		}

		/// Every active object that a name, "A/B" (anywhere) or "/A/B" (from a root) names.
		internal static List<GameObject> FindAll(string inPath)
		{
			bool isRooted = inPath.StartsWith("/");
			string path = isRooted ? inPath.Substring(1) : inPath;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineHost.sObjects.ToArray())
			{
				if (go.name != first || !go.activeInHierarchy || (isRooted && go.mTransform.mParent != null))
				{
					continue;
				}
				Transform target = slash < 0 ? go.mTransform : go.mTransform.Find(path.Substring(slash + 1));
				if (target != null && target.gameObject.activeInHierarchy)
				{
					found.Add(target.gameObject);
				}
			}
			return found;
		}
	}
}
