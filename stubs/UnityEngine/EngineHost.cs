// Stand-in for the Unity player itself: loads scenes, runs frames and passes on input, for the start and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// The engine's host side: scene builders and resources by name, frames, input, and the record of what was shown.
	public static class EngineHost
	{
		internal class PendingInvoke
		{
			public MonoBehaviour mOwner;
			public string mMethod;
			public double mTime;
		}

		internal class PendingLoad
		{
			public string mName;
			public bool mIsAdditive;
		}

		private const float kDragFrame = 1 / 30f;
		private const int kRandomSeed = 1;

		internal static List<GameObject> sObjects = new List<GameObject>();
		internal static List<Component> sComponents = new List<Component>();
		internal static List<Coroutine> sRoutines = new List<Coroutine>();
		internal static List<PendingInvoke> sInvokes = new List<PendingInvoke>();
		internal static List<Object> sDestroyQueue = new List<Object>();
		internal static List<PendingLoad> sPendingLoads = new List<PendingLoad>();
		internal static Dictionary<string, Object> sResources = new Dictionary<string, Object>();
		internal static int sFrame;
		internal static int sFixedStep;

		private static Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		private static Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
		private static bool sIsBuilding;
		private static double sFixedTime;

		public static List<string> loadedLevels = new List<string>();
		public static string loadedLevel = "";
		public static List<string> log = new List<string>();

		public static List<string> guiLabels
		{
			get { return GUILayout.sFrameLabels; }
		}

		public static List<string> draws
		{
			get { return Graphics.sFrameDraws; }
		}

		public static void RegisterScene(string inName, Action inBuilder)
		{
			sScenes[inName] = inBuilder;
		}

		public static void RegisterResource(string inPath, Object inObject)
		{
			if (inObject is GameObject)
			{
				MakePrefab((GameObject)inObject);
			}
			sResources[inPath] = inObject;
		}

		/// Takes the object and its children out of the scene: a template for Instantiate.
		public static GameObject MakePrefab(GameObject inObject)
		{
			inObject.mIsPrefab = true;
			return inObject;
		}

		public static void LoadLevel(string inName)
		{
			Load(new PendingLoad { mName = inName });
		}

		/// One frame: fixed steps with physics, Update, coroutines and invokes, LateUpdate, OnGUI,
		/// end-of-frame coroutines, then the destroy queue and the pending level loads.
		public static void RunFrame(float inRealSeconds)
		{
			sFrame++;
			Time.unscaledDeltaTime = inRealSeconds;
			Time.deltaTime = inRealSeconds * Time.timeScale;
			Time.sTime += Time.deltaTime;
			Time.sRealTime += inRealSeconds;
			Graphics.sFrameDraws.Clear();
			StartPending();
			for (sFixedTime += Time.deltaTime; sFixedTime >= Time.fixedDeltaTime; sFixedTime -= Time.fixedDeltaTime)
			{
				FixedStep();
			}
			StartPending();
			Broadcast("Update");
			Resume(Coroutine.kUpdate);
			foreach (PendingInvoke invoke in sInvokes.FindAll(i => i.mTime <= Time.sTime))
			{
				sInvokes.Remove(invoke);
				if (invoke.mOwner)
				{
					Call(invoke.mOwner, invoke.mMethod);
				}
			}
			Broadcast("LateUpdate");
			GUILayout.sFrameLabels.Clear();
			Broadcast("OnGUI");
			Resume(Coroutine.kEndOfFrame);
			while (sDestroyQueue.Count > 0)
			{
				Object[] queue = sDestroyQueue.ToArray();
				sDestroyQueue.Clear();
				foreach (Object o in queue)
				{
					DestroyNow(o, true);
				}
			}
			PendingLoad[] loads = sPendingLoads.ToArray();
			foreach (PendingLoad load in loads)
			{
				Load(load);
				sPendingLoads.Remove(load);
			}
		}

		public static void SetTilt(float inX)
		{
			Input.acceleration = new Vector3(inX, 0, -1);
		}

		/// Sends OnMouseUpAsButton to the first object of that name or path that is on screen.
		public static bool Tap(string inNameOrPath)
		{
			foreach (GameObject go in GameObject.FindAll(inNameOrPath))
			{
				if (IsShown(go.transform) && IsInView(go.transform.position))
				{
					go.SendMessage("OnMouseUpAsButton");
					return true;
				}
			}
			return false;
		}

		/// Mouse down at inFrom, through the middle to inTo, then up: four frames.
		public static void Drag(Vector3 inFrom, Vector3 inTo)
		{
			Input.mousePosition = inFrom;
			Input.sIsDown = Input.sIsHeld = true;
			RunFrame(kDragFrame);
			Input.sIsDown = false;
			Input.mousePosition = (inFrom + inTo) * 0.5f;
			RunFrame(kDragFrame);
			Input.mousePosition = inTo;
			RunFrame(kDragFrame);
			Input.sIsHeld = false;
			Input.sIsUp = true;
			RunFrame(kDragFrame);
			Input.sIsUp = false;
		}

		public static void ClickLabel(string inLabel)
		{
			GUILayout.sQueuedClicks.Add(inLabel);
		}

		public static void SetPrefsFile(string inPath)
		{
			PlayerPrefs.Load(inPath);
		}

		public static void SavePrefs()
		{
			PlayerPrefs.Save();
		}

		/// Destroys every object but the registered resources, without messages, and clears all engine state.
		public static void Reset()
		{
			foreach (GameObject go in sObjects)
			{
				if (!sResources.ContainsValue(go.transform.root.gameObject))
				{
					go.mIsDestroyed = true;
					go.mComponents.ForEach(c => c.mIsDestroyed = true);
				}
			}
			sObjects.RemoveAll(go => go.mIsDestroyed);
			sComponents.RemoveAll(c => c.mIsDestroyed);
			sRoutines.Clear();
			sInvokes.Clear();
			sDestroyQueue.Clear();
			sPendingLoads.Clear();
			SphereCollider.Reset();
			loadedLevels.Clear();
			loadedLevel = "";
			log.Clear();
			GUILayout.sFrameLabels.Clear();
			GUILayout.sQueuedClicks.Clear();
			Graphics.sFrameDraws.Clear();
			Time.sTime = Time.sRealTime = sFixedTime = 0;
			Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.timeScale = 1;
			Input.Reset();
			Random.seed = kRandomSeed;
			PlayerPrefs.sValues.Clear();
			PlayerPrefs.sFile = null;
		}

		/// Whether the object or one of its children has an enabled renderer on an active object.
		private static bool IsShown(Transform inTransform)
		{
			foreach (Component c in inTransform.gameObject.mComponents)
			{
				if (c is Renderer && ((Renderer)c).enabled && c.gameObject.activeInHierarchy)
				{
					return true;
				}
			}
			return inTransform.mChildren.Exists(IsShown);
		}

		/// Whether the point lies inside the view of an enabled orthographic camera.
		private static bool IsInView(Vector3 inPoint)
		{
			foreach (Component c in sComponents)
			{
				Camera camera = c as Camera;
				if (camera != null && camera.enabled && camera.orthographic && camera.gameObject.activeInHierarchy)
				{
					Vector3 view = camera.WorldToViewportPoint(inPoint);
					if (view.x >= 0 && view.x <= 1 && view.y >= 0 && view.y <= 1)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// Builds the scene, then runs Awake and Start on its scripts, as Unity does before it draws the scene's first frame.
		private static void Load(PendingLoad inLoad)
		{
			Action builder;
			if (inLoad.mName == null || !sScenes.TryGetValue(inLoad.mName, out builder))
			{
				Debug.LogError("Level '" + inLoad.mName + "' couldn't be loaded: it is not registered");
				return;
			}
			if (!inLoad.mIsAdditive)
			{
				foreach (GameObject go in sObjects.ToArray())
				{
					if (go.transform.mParent == null && !go.mIsPrefab && !go.mIsKept)
					{
						DestroyNow(go, true);
					}
				}
				loadedLevel = inLoad.mName;
			}
			loadedLevels.Add(inLoad.mName);
			Console.WriteLine("[scene " + inLoad.mName + "]");
			sIsBuilding = true;
			try
			{
				builder();
			}
			finally
			{
				sIsBuilding = false;
			}
			Awaken(sComponents.ToArray());
			StartPending();
		}

		private static void FixedStep()
		{
			sFixedStep++;
			float deltaTime = Time.deltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			Broadcast("FixedUpdate");
			foreach (Component c in sComponents.ToArray())
			{
				if (c is Rigidbody && c.gameObject.activeInHierarchy)
				{
					((Rigidbody)c).Step(Time.fixedDeltaTime);
				}
			}
			SphereCollider.CheckTriggers();
			Resume(Coroutine.kFixed);
			Time.deltaTime = deltaTime;
		}

		private static void StartPending()
		{
			foreach (Component c in sComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.mIsAwake && !mb.mIsStarted && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb.mIsStarted = true;
					Call(mb, "Start");
				}
			}
		}

		private static void Broadcast(string inMethod)
		{
			foreach (Component c in sComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.mIsStarted && mb.enabled && !mb.mIsDestroyed && mb.gameObject.activeInHierarchy)
				{
					Call(mb, inMethod);
				}
			}
		}

		private static void Resume(int inPhase)
		{
			foreach (Coroutine routine in sRoutines.ToArray())
			{
				if (!routine.mOwner || !routine.mOwner.gameObject.activeInHierarchy)
				{
					routine.mIsDone = true;
				}
				else if (!routine.mIsDone && routine.IsReady(inPhase))
				{
					routine.Step();
				}
			}
			sRoutines.RemoveAll(r => r.mIsDone);
		}

		/// Awake, once, on each script of the list whose object is active (not while a scene is being built).
		internal static void Awaken(IList<Component> inComponents)
		{
			if (sIsBuilding)
			{
				return;
			}
			foreach (Component c in inComponents)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.mIsAwake && !mb.mIsDestroyed && mb.gameObject.activeInHierarchy)
				{
					mb.mIsAwake = true;
					Call(mb, "Awake");
				}
			}
		}

		internal static void AwakenUnder(GameObject inRoot)
		{
			Awaken(sComponents.FindAll(c => c.transform.IsUnder(inRoot.transform)));
		}

		/// Calls a message by name (private too, declared on the class or a base), as the engine does;
		/// an exception is logged and the frame goes on. An IEnumerator result starts a coroutine.
		internal static void Call(Component inTarget, string inMethod, params object[] inArgs)
		{
			MethodInfo method;
			if (!sMethods.TryGetValue((inTarget.GetType(), inMethod), out method))
			{
				for (Type t = inTarget.GetType(); method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				{
					method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						m => m.Name == inMethod && m.GetParameters().Length == inArgs.Length);
				}
				sMethods[(inTarget.GetType(), inMethod)] = method;
			}
			if (method == null)
			{
				return;
			}
			try
			{
				IEnumerator routine = method.Invoke(inTarget, inArgs) as IEnumerator;
				if (routine != null)
				{
					((MonoBehaviour)inTarget).StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		internal static void LogException(Exception inException)
		{
			Debug.LogError(inException.GetType().Name + ": " + inException.Message + "\n" + inException.StackTrace);
		}

		/// Destroys an object now: a GameObject with its children and components, OnDestroy on its awake scripts.
		internal static void DestroyNow(Object inObject, bool inIsMessaged)
		{
			if (!inObject || inObject is Transform)
			{
				return;
			}
			GameObject go = inObject as GameObject;
			if (go == null)
			{
				Component component = inObject as Component;
				if (component != null)
				{
					if (inIsMessaged && component is MonoBehaviour && ((MonoBehaviour)component).mIsAwake)
					{
						Call(component, "OnDestroy");
					}
					component.gameObject.mComponents.Remove(component);
					sComponents.Remove(component);
				}
				inObject.mIsDestroyed = true;
				return;
			}
			foreach (Component c in go.mComponents.ToArray())
			{
				DestroyNow(c, inIsMessaged);
			}
			foreach (Transform child in go.transform.mChildren.ToArray())
			{
				DestroyNow(child.gameObject, inIsMessaged);
			}
			Transform parent = go.transform.mParent;
			if (parent != null)
			{
				parent.mChildren.Remove(go.transform);
			}
			sObjects.Remove(go);
			sComponents.Remove(go.transform);
			go.transform.mIsDestroyed = true;
			go.mIsDestroyed = true;
		}

		/// Instantiate: a deep copy of a GameObject hierarchy in the scene, with references inside it pointed at the copies.
		internal static Object CopyTree(GameObject inSource, Object inWanted)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> copies = new List<Component>();
			CopyObject(inSource.transform, null, map, copies);
			foreach (Component copy in copies)
			{
				if (!(copy is Transform))
				{
					Remap(copy, map);
				}
			}
			Awaken(copies);
			return (Object)map[inWanted ?? inSource];
		}

		private static void CopyObject(Transform inSource, Transform inParent, Dictionary<object, object> inMap, List<Component> inCopies)
		{
			GameObject go = new GameObject(inSource.gameObject);
			inMap[inSource.gameObject] = go;
			foreach (Component c in inSource.gameObject.mComponents)
			{
				Component copy = (Component)c.Copy();
				copy.mGameObject = go;
				copy.mIsDestroyed = false;
				if (copy is MonoBehaviour)
				{
					((MonoBehaviour)copy).mIsAwake = ((MonoBehaviour)copy).mIsStarted = false;
				}
				Transform t = copy as Transform;
				if (t != null)
				{
					t.mParent = inParent;
					t.mChildren = new List<Transform>();
					if (inParent != null)
					{
						inParent.mChildren.Add(t);
					}
					go.mTransform = t;
				}
				go.mComponents.Add(copy);
				sComponents.Add(copy);
				inMap[c] = copy;
				inCopies.Add(copy);
			}
			foreach (Transform child in inSource.mChildren)
			{
				CopyObject(child, go.mTransform, inMap, inCopies);
			}
		}

		/// Points the copy's fields (and the elements of its arrays and lists, which get copies of their own)
		/// at the copies of what they referred to; events start empty.
		private static void Remap(Component inCopy, Dictionary<object, object> inMap)
		{
			for (Type t = inCopy.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(inCopy);
					object mapped;
					if (value is Delegate)
					{
						field.SetValue(inCopy, null);
					}
					else if (value is Object && inMap.TryGetValue(value, out mapped))
					{
						field.SetValue(inCopy, mapped);
					}
					else if (value is Array || (value is IList && value.GetType().IsGenericType))
					{
						IList list = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType(), value);
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] is Object && inMap.TryGetValue(list[i], out mapped))
							{
								list[i] = mapped;
							}
						}
						field.SetValue(inCopy, list);
					}
				}
			}
		}
	}
}
