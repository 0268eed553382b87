// Stand-in for UnityEngine.Camera (Unity 4): orthographic view maths from the camera's position.
namespace UnityEngine
{
	/// An orthographic camera looking along +z; its view is orthographicSize high on each side of its centre.
	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5;

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		/// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Component c in EngineHost.sComponents)
				{
					if (c is Camera && ((Camera)c).enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera")
					{
						return (Camera)c;
					}
				}
				return null;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 inPoint)
		{
			Vector3 pos = transform.position;
			return new Vector3(pos.x + (inPoint.x - 0.5f) * 2 * orthographicSize * aspect, pos.y + (inPoint.y - 0.5f) * 2 * orthographicSize, pos.z + inPoint.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 inPoint)
		{
			Vector3 pos = transform.position;
			return new Vector3((inPoint.x - pos.x) / (2 * orthographicSize * aspect) + 0.5f, (inPoint.y - pos.y) / (2 * orthographicSize) + 0.5f, inPoint.z - pos.z);
		}
	}
}
