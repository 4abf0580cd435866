// Stand-in for the Unity engine, which is not rebuilt: the scene's objects and their components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object {
		public string name;

		/// <summary>
		/// Unlike Unity, where a destroyed object also tests false, this stub only checks for null.
		/// </summary>
		public static implicit operator bool (Object exists) {
			return exists != null;
		}

		// Clones the original's GameObject with its components and their field values, and places it.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Unlike Unity, which copies the whole hierarchy, this stub copies only the source's
			// own components, shallowly with MemberwiseClone, and none of its children.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
			clone.SetActive(source.activeSelf);
			foreach (Component c in source.components.Where(c => !(c is Transform)))
				clone.Add((Component)c.MemberwiseClone());
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return original is GameObject ? clone : (Object)clone.components.First(c => c.GetType() == original.GetType());
		}
	}

	public sealed class GameObject : Object {
		// Host: the objects of the loaded scene.
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		internal Component Add (Component component) {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T> () where T : Component, new() {
			return (T)Add(new T());
		}

		public T GetComponent<T> () {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T> () {
			// Unlike Unity, whose GetComponentsInChildren leaves out inactive objects by default,
			// this stub includes them.
			return scene.Where(g => g.IsUnder(transform)).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		bool IsUnder (Transform ancestor) {
			for (Transform t = transform; t != null; t = t.parent)
				if (t == ancestor) return true;
			return false;
		}

		// Calls the method of that name, private too, on each component.
		public void SendMessage (string methodName, object value = null) {
			// Unlike Unity, which reports an error when no component has the method, this stub
			// silently does nothing.
			foreach (Component c in components.ToArray())
				Send(c, methodName, value);
		}

		// The component's method of that name, private too.
		internal static MethodInfo Method (Component c, string methodName) {
			return c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		static void Send (Component c, string methodName, object value) {
			MethodInfo method = Method(c, methodName);
			if (method != null)
				method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
		}

		// Host: sends a message, as the engine does, to the enabled scripts of the active objects.
		public static void SendToScene (string methodName) {
			foreach (GameObject g in scene.ToArray())
				if (g.activeSelf)
					foreach (Component c in g.components.ToArray())
						if (c is Behaviour b && b.enabled) Send(c, methodName, null);
		}

		public static GameObject Find (string name) {
			return scene.FirstOrDefault(g => g.activeSelf && g.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return scene.FirstOrDefault(g => g.activeSelf && g.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T> () {
			T found = default(T);
			for (Transform t = transform; t != null && found == null; t = t.parent)
				found = t.GetComponent<T>();
			return found;
		}

		public T[] GetComponentsInChildren<T> () {
			return gameObject.GetComponentsInChildren<T>();
		}

		public void SendMessage (string methodName, object value = null) {
			gameObject.SendMessage(methodName, value);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		static readonly List<KeyValuePair<float, IEnumerator>> waiting = new List<KeyValuePair<float, IEnumerator>>();

		public static void print (object message) {
			Debug.Log(message);
		}

		// Runs the routine up to its first yield; the rest runs as its waits end, frame by frame.
		public void StartCoroutine (string methodName) {
			Resume((IEnumerator)GameObject.Method(this, methodName).Invoke(this, null));
		}

		static void Resume (IEnumerator routine) {
			if (routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				waiting.Add(new KeyValuePair<float, IEnumerator>(Time.time + (wait == null ? 0f : wait.seconds), routine));
			}
		}

		// Host: one frame of the engine's loop: Update, the routines whose waits have ended, then OnGUI.
		public static void RunFrame () {
			GameObject.SendToScene("Update");
			foreach (KeyValuePair<float, IEnumerator> w in waiting.ToArray()) {
				if (w.Key <= Time.time) {
					waiting.Remove(w);
					Resume(w.Value);
				}
			}
			GameObject.SendToScene("OnGUI");
		}

		internal static void StopAllRoutines () {
			waiting.Clear();
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}
