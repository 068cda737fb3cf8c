// Stand-in for the Unity engine's objects, components and their life cycle; EngineHost runs the frames Unity would.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object equals null, as in Unity
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.transform.parent = parent;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				// Only component types are copied, each with default fields, and the clone keeps
				// no position; Unity's Instantiate copies the original's serialized values and
				// transform.
				clone.AddComponent(c.GetType());
			}
			foreach (Transform child in source.transform.children.ToList())
			{
				Instantiate(child.gameObject, clone.transform);
			}
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			GameObject clone = (GameObject)Instantiate(original, parent);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static void Destroy(Object obj)
		{
			// Only a GameObject can be destroyed here, at once and without OnDisable or OnDestroy;
			// Unity also destroys single components, waits until the end of the frame and calls
			// those messages.
			GameObject go = (GameObject)obj;
			foreach (GameObject g in go.Tree().ToList())
			{
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
				EngineHost.objects.Remove(g);
			}
			go.transform.parent = null;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			((GameObject)obj).kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		public bool activeSelf = true;
		internal bool asset, kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			EngineHost.objects.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			// Turning an object off calls no OnDisable here, unlike Unity.
			if (!wasActive && activeInHierarchy && !asset && !EngineHost.building)
			{
				foreach (GameObject g in Tree().ToList())
				{
					g.Activate(true);
				}
			}
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!asset && !EngineHost.building && activeInHierarchy && c is MonoBehaviour mb)
			{
				mb.Activate();
			}
			return c;
		}

		public static GameObject Find(string name)
		{
			return EngineHost.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		// Calls the method on every component that has it, with the value when it takes one
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToList())
			{
				MethodInfo method = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
				{
					received = true;
					method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
				}
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToList())
			{
				foreach (GameObject g in child.gameObject.Tree())
				{
					yield return g;
				}
			}
		}

		// Awake the first time it is active, OnEnable each time; after a scene build only the new ones
		internal void Activate(bool enable)
		{
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
			{
				if (activeInHierarchy && (enable || !mb.awoken))
				{
					mb.Activate();
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
	}

	public class Camera : Behaviour
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			EngineHost.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Call("Awake");
			}
			Call("OnEnable");
		}

		// Unity's messages: called when present, an exception is logged
		internal void Call(string message)
		{
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (method == null || gameObject == null || !gameObject.activeInHierarchy)
			{
				return;
			}
			try
			{
				method.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		object waitFor;
		float resumeTime;
		int frame = -1;

		// Runs up to the next yield once what it waits for is over, once a frame; ends with its object
		internal void Step()
		{
			// Only destruction ends a coroutine here; Unity also stops it when its object is
			// deactivated.
			done |= owner.gameObject == null;
			if (done || frame == EngineHost.frameCount || (waitFor is Coroutine c && !c.done) || (waitFor is AsyncOperation op && !op.isDone) || Time.time < resumeTime)
			{
				return;
			}
			frame = EngineHost.frameCount;
			try
			{
				done = !routine.MoveNext();
			}
			catch (Exception e)
			{
				done = true;
				Debug.LogError(e);
			}
			waitFor = done ? null : routine.Current;
			if (waitFor is WaitForSeconds wait)
			{
				resumeTime = Time.time + wait.seconds;
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
		public float progress;
		public bool isDone;
		public bool allowSceneActivation = true;
		internal string sceneName;

		// Loaded up to 0.9 on the first frame, swapped in the frame after activation is allowed
		internal void Step()
		{
			if (progress < 0.9f)
			{
				progress = 0.9f;
			}
			else if (allowSceneActivation)
			{
				EngineHost.operations.Remove(this);
				EngineHost.Load(sceneName);
				progress = 1f;
				isDone = true;
			}
		}
	}

	// What a host needs and Unity keeps inside: scenes by builder, frames, keys, reset
	public static class EngineHost
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static Action mapScene;
		public static string sceneName;
		internal static int frameCount;
		internal static bool building;
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<AsyncOperation> operations = new List<AsyncOperation>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			operations.ToList().ForEach(op => op.Step());
			foreach (MonoBehaviour mb in Active())
			{
				if (!mb.started)
				{
					mb.started = true;
					mb.Call("Start");
				}
			}
			// FixedUpdate runs once per frame here; Unity runs it zero or more times per frame on
			// its fixed time step.
			Active().ForEach(mb => mb.Call("FixedUpdate"));
			// Behaviours have no enabled flag here, so every component on an active object gets
			// Update; Unity skips disabled ones.
			Active().ForEach(mb => mb.Call("Update"));
			coroutines.ToList().ForEach(c => c.Step());
			coroutines.RemoveAll(c => c.done);
			keys.Clear();
		}

		public static void PressKey(KeyCode key)
		{
			keys.Add(key);
		}

		public static void Reset()
		{
			objects.ToList().ForEach(g => Object.Destroy(g));
			objects.Clear();
			coroutines.Clear();
			operations.Clear();
			keys.Clear();
			Debug.logs.Clear();
			Application.openedURLs.Clear();
			Time.time = 0;
			sceneName = null;
		}

		// Destroys what is not kept, builds the scene, then wakes its active objects
		internal static void Load(string name)
		{
			objects.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(g => Object.Destroy(g));
			sceneName = name;
			building = true;
			(scenes.TryGetValue(name, out Action build) ? build : mapScene)();
			building = false;
			objects.ToList().ForEach(g => g.Activate(false));
		}

		static List<MonoBehaviour> Active()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			EngineHost.Load(sceneName);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation { sceneName = sceneName };
			EngineHost.operations.Add(op);
			return op;
		}
	}
}

namespace UnityEngine.UI
{
	// Placeholder so that `using UnityEngine.UI` resolves
	public class Text : Behaviour
	{
	}
}
