// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform and
// MonoBehaviour, as the game's scripts call them (Unity 4 API). The frame loop is in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static Object Instantiate(Object original) {			// copies an asset, such as a Material
			return (Object) original.MemberwiseClone();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Component component = original as Component;
			GameObject copy = Copy(component != null ? component.gameObject : (GameObject) original);
			copy.transform.position = position;						// children move with it
			return component != null ? copy.components[component.gameObject.components.IndexOf(component)] : copy;
		}

		static GameObject Copy(GameObject original) {
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.activeSelf = original.activeSelf;
			copy.transform.position = original.transform.position;
			foreach (Component component in original.components.Skip(1)) {	// the first is the Transform
				Component clone = (Component) component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject).transform.parent = copy.transform;
			return copy;
		}

		/// <summary>
		/// Only a GameObject can be passed here; a component fails the cast, while Unity's Destroy
		/// removes just that component.
		/// </summary>
		public static void Destroy(Object obj) {					// gone at the end of the frame
			Engine.destroying.Add((GameObject) obj);
		}

		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.Active().SelectMany(go => go.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal bool activeSelf = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Unlike Unity, which calls Awake inside AddComponent, this stub calls neither Awake nor
		/// Start here; Engine.Frame does both at the start of the next frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name) {
			return Engine.Active().FirstOrDefault(go => go.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Camera camera => GetComponent<Camera>();

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component {	// itself included
			return Engine.Tree(gameObject).SelectMany(go => go.components).OfType<T>().ToArray();
		}

		/// <summary>
		/// When no behaviour has the method nothing happens, while Unity by default logs an error
		/// for a message with no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value) {	// to every MonoBehaviour of the object
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
				behaviour.Call(methodName, value);
		}
	}

	public class Transform : Component {
		Vector3 worldPosition;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position {
			get => worldPosition;
			set {
				foreach (Transform child in children)
					child.position += value - worldPosition;		// children move with their parent
				worldPosition = value;
			}
		}

		public Quaternion rotation => Quaternion.identity;			// nothing in the game rotates
		public Vector3 right => new Vector3(1, 0, 0);

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public void StartCoroutine(string methodName, object value = null) {
			Call(methodName, value);
		}

		// Calls a method by name, private ones too; one that returns IEnumerator starts as a coroutine.
		internal void Call(string methodName, object value) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return;
			object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
			if (method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
				Engine.Run(this, routine);
		}
	}
}
