// Stand-in for the Unity engine (UnityEngine.dll): GameObject, the holder of components.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; internal set; } = true;

		public string tag = "Untagged";
		public Transform transform { get; private set; }

		/// <summary>The new object joins the scene, active, with a Transform at the origin.</summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			FrameLoop.objects.Add(this);
		}

		internal bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		internal Component GetComponent(System.Type type)
		{
			return components.Find(type.IsInstanceOfType);
		}

		/// <summary>The components of this object and of its active children, depth first.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : Component
		{
			foreach (Component component in components)
			{
				if (component is T match)
				{
					found.Add(match);
				}
			}
			foreach (Transform child in transform)
			{
				if (child.gameObject.activeSelf)
				{
					child.gameObject.Collect(found);
				}
			}
		}

		/// <summary>The first active object in the scene with that name, or null.</summary>
		public static GameObject Find(string name)
		{
			return FrameLoop.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>Turning an object on or off sends OnEnable or OnDisable to it and to its active children.</summary>
		public void SetActive(bool value)
		{
			if (activeSelf == value)
			{
				return;
			}
			bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
			activeSelf = value;
			if (parentActive)
			{
				Notify(value);
			}
		}

		internal void Notify(bool enable)
		{
			foreach (Component component in GetComponentsInChildren<Component>())
			{
				if (component.enableSent != enable)
				{
					component.enableSent = enable;
					component.Send(enable ? "OnEnable" : "OnDisable", null);
				}
			}
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.local = transform.local;
			copy.transform.rotation = transform.rotation;
			foreach (Component component in components)
			{
				if (!(component is Transform))
				{
					copy.components.Add(component.Clone(copy));
				}
			}
			foreach (Transform child in transform)
			{
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}
	}
}
