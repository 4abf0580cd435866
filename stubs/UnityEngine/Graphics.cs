// Stand-in for the Unity engine, which is not rebuilt: nothing is rendered or played; what would be
// shown or heard prints one line to the console.
using System;

namespace UnityEngine
{
	public class GUISkin : Object {
	}

	public class Texture2D : Object {
	}

	public static class GUI {
		public static GUISkin skin;
		public static Color color;

		public static void Label (Rect position, string text) {
			Console.WriteLine("[label] " + text);
		}

		public static void DrawTexture (Rect position, Texture2D image) {
			Console.WriteLine(string.Format("[overlay {0}x{1}] alpha {2:0.00}", position.width, position.height, color.a));
		}
	}

	public class Material : Object {
		public Color color = new Color(1f, 1f, 1f, 1f);

		public Material (Material source = null) {
			if (source != null) {
				name = source.name;
				color = source.color;
			}
		}
	}

	public class Renderer : Component {
		Material current;
		bool own;

		// Reading the material gives this renderer its own copy of it, as the engine does.
		public Material material {
			get {
				if (!own && current != null) {
					current = new Material(current);
					own = true;
				}
				return current;
			}
			set {
				current = value;
				own = false;
			}
		}
	}

	public class SkinnedMeshRenderer : Renderer {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip) {
			Console.WriteLine("[sound] " + clip.name);
		}
	}

	public class Animation : Component {
		public bool isPlaying { get; private set; }

		public void Play (string animation = "default") {
			isPlaying = true;
			Console.WriteLine("[animation] " + animation);
		}
	}
}
