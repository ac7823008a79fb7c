// Stand-in for Unity (UnityEngine): game objects, components and transforms, with Unity's life cycle.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in Unity, a destroyed object tests false.
		public static implicit operator bool(Object obj)
		{
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			Engine.destroyed.Add(obj);
		}
	}

	public class GameObject : Object
	{
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws for a tag that is not defined
		/// in its tag manager.
		/// </summary>
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		// Behaviours that become active wake (Awake, OnEnable); those that stop being active get OnDisable.
		public void SetActive(bool value)
		{
			if (active == value)
				return;
			List<MonoBehaviour> before = Engine.Active<MonoBehaviour>(this);
			active = value;
			if (Engine.loading)
				return;
			List<MonoBehaviour> after = Engine.Active<MonoBehaviour>(this);
			foreach (MonoBehaviour behaviour in before)
				if (!after.Contains(behaviour))
					Engine.Send(behaviour, "OnDisable", null);
			foreach (MonoBehaviour behaviour in after)
				if (!before.Contains(behaviour))
					Engine.Wake(behaviour);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour && !Engine.loading && activeInHierarchy)
				Engine.Wake(behaviour);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
				if (component is T found)
					return found;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in components)
				if (component is T item)
					found.Add(item);
			return found.ToArray();
		}

		// Calls the method on every script of the object, private ones too.
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no script has is skipped silently in this stub, while Unity's
			// SendMessage by default logs an error when nothing receives it.
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
				Engine.Send(behaviour, methodName, value);
		}

		// Active objects only. A name with '/' is a path that ends at the object.
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject obj in Engine.objects)
			{
				if (!obj.activeInHierarchy)
					continue;
				Transform step = obj.transform;
				int i = path.Length - 1;
				while (i >= 0 && step != null && step.name == path[i])
				{
					step = step.parent;
					i--;
				}
				if (i < 0)
					return obj;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			// Here a new parent keeps the local position, so the world position moves; in Unity,
			// assigning parent keeps the world position and changes the local one.
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Transform root { get { return parent == null ? this : parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Only a direct child with this exact name is found; Unity's Transform.Find also follows a
		/// path with '/' through deeper children.
		/// </summary>
		public Transform Find(string childName) { return children.Find(child => child.name == childName); }

		public Vector3 position
		{
			get { return TransformPoint(Vector3.zero); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parent == null ? inParent : parent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
			return new Vector3(Unscale(local.x, localScale.x), Unscale(local.y, localScale.y), Unscale(local.z, localScale.z));
		}

		static float Unscale(float value, float scale)
		{
			return scale == 0 ? 0 : value / scale;
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		internal IEnumerable<Transform> Subtree()
		{
			yield return this;
			foreach (Transform child in children.ToArray())
				foreach (Transform below in child.Subtree())
					yield return below;
		}
	}
}
