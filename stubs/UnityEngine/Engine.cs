// Stand-in for the Unity engine, which is not rebuilt: time, input, the screen, levels, saved
// preferences, the log and physics queries. The host sets time and input before each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time {
		public static float time, deltaTime;
	}

	public enum TouchPhase { Began, Ended }

	public struct Touch {
		public TouchPhase phase;
	}

	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static List<string> buttonsDown = new List<string>();

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index) {
			return touches[index];
		}

		public static bool GetButtonDown (string buttonName) {
			return buttonsDown.Contains(buttonName);
		}
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class Application {
		public static int loadedLevel { get; private set; }

		// Sets the level and clears the scene, with the routines of its scripts.
		public static void LoadLevel (int index) {
			loadedLevel = index;
			GameObject.scene.Clear();
			MonoBehaviour.StopAllRoutines();
		}
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt (string key) {
			int value;
			return ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			ints[key] = value;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine(message);
		}
	}

	public class Collider : Component {
	}

	public static class Physics {
		// The colliders of active objects whose position is within the radius.
		public static Collider[] OverlapSphere (Vector3 position, float radius) {
			return GameObject.scene.Where(g => g.activeSelf && (g.transform.position - position).magnitude <= radius)
				.SelectMany(g => g.components.OfType<Collider>()).ToArray();
		}
	}
}
