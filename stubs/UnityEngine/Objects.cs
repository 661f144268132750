// A plain stand-in of the Unity engine (not the engine): objects, components and the scene's hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;

		// A missing object converts to false, as in the engine.
		public static implicit operator bool(Object o) {
			// Only a null reference converts to false here. Unity also gives false for a destroyed
			// object.
			return o != null;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			Host.Send(component, "Awake");
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		// A name, or a path whose last names are those of the object and its parents; active objects only.
		public static GameObject Find(string path) {
			return Active().FirstOrDefault(o => ("/" + o.transform.path).EndsWith("/" + path));
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Active().Where(o => o.tag == tag).ToArray();
		}

		internal static IEnumerable<GameObject> Active() {
			return Host.objects.Where(o => o.activeInHierarchy).ToList();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
		private Transform _parent;
		private readonly List<Transform> _children = new List<Transform>();

		public Transform parent {
			get { return _parent; }
			set { _parent?._children.Remove(this); _parent = value; value?._children.Add(this); }
		}

		/// <summary>
		/// Adds the parent's position without the parent's rotation or scale, both of which Unity
		/// applies.
		/// </summary>
		public Vector3 position {
			get { return parent ? parent.position + localPosition : localPosition; }
			set { localPosition = parent ? value - parent.position : value; }
		}

		internal string path {
			get { return parent ? parent.path + "/" + gameObject.name : gameObject.name; }
		}

		public void Rotate(Vector3 eulerAngles) {
			rotation.eulerAngles = rotation.eulerAngles + eulerAngles;
		}

		// A child's name, or a path of names such as "Meshes/body".
		public Transform Find(string path) {
			string[] names = path.Split(new[] { '/' }, 2);
			Transform child = _children.FirstOrDefault(c => c.gameObject.name == names[0]);
			return names.Length == 1 || !child ? child : child.Find(names[1]);
		}

		public Transform FindChild(string path) {
			return Find(path);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;

		public bool isActiveAndEnabled {
			get { return enabled && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke(string methodName, float time) {
			Host.invokes.Add((this, methodName, Time.time + time));
		}
	}

	public class SerializeField : Attribute { }

	public class HideInInspector : Attribute { }
}
