// Stand-in for Unity's player loop: scene loading and the frame (Start, FixedUpdate, physics, Update,
// LateUpdate, Destroy, scene switch). Unity has no such class; the start builds the scenes and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string sceneName;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyed = new List<Object>();
		internal static bool loading;
		internal static string nextScene;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// The old scene's objects go (OnDisable), the new one is built and woken (Awake, OnEnable).
		public static void Load(string name)
		{
			foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
				Send(behaviour, "OnDisable", null);
			foreach (GameObject obj in objects)
				obj.destroyed = true;
			objects.Clear();
			RenderSettings.skybox = null;
			sceneName = name;
			loading = true;
			scenes[name]();
			loading = false;
			foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
				Wake(behaviour);
		}

		public static void Frame()
		{
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			List<MonoBehaviour> starting;
			while ((starting = Active<MonoBehaviour>().FindAll(b => !b.started)).Count > 0)
				foreach (MonoBehaviour behaviour in starting)
				{
					behaviour.started = true;
					Send(behaviour, "Start", null);
				}
			if (Time.timeScale > 0)
			{
				Call("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Call("Update");
			Call("LateUpdate");
			Input.keysUp.Clear();
			foreach (Object obj in destroyed.ToArray())
				Remove(obj);
			destroyed.Clear();
			if (nextScene != null)
			{
				string name = nextScene;
				nextScene = null;
				Load(name);
			}
		}

		static void Remove(Object obj)
		{
			if (obj is GameObject gameObject)
			{
				gameObject.SetActive(false);
				gameObject.transform.parent = null;
				foreach (Transform part in gameObject.transform.Subtree())
				{
					objects.Remove(part.gameObject);
					part.gameObject.destroyed = true;
				}
			}
			else if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			}
		}

		static void Call(string method)
		{
			foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
				if (behaviour.started && behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
					Send(behaviour, method, null);
		}

		// The components of the active objects in the scene, or in the object and its children.
		internal static List<T> Active<T>(GameObject root = null)
		{
			List<T> found = new List<T>();
			IEnumerable<GameObject> all = root == null ? objects.ToArray() : root.transform.Subtree().Select(t => t.gameObject).ToArray();
			foreach (GameObject obj in all)
				if (obj.activeInHierarchy)
					found.AddRange(obj.GetComponents<T>());
			return found;
		}

		internal static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Send(behaviour, "Awake", null);
			}
			Send(behaviour, "OnEnable", null);
		}

		// As in Unity, an exception in a script is logged and the game goes on.
		internal static void Send(MonoBehaviour behaviour, string name, object value)
		{
			MethodInfo method = Method(behaviour.GetType(), name);
			if (method == null)
				return;
			try
			{
				method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(type, name)] = method;
			}
			return method;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The switch happens at the end of the frame.
		public static void LoadScene(string sceneName)
		{
			Engine.nextScene = sceneName;
		}
	}
}
