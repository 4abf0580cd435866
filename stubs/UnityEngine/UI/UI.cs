// Stand-in for Unity's UI, which is not rebuilt: the state the game's code sets.
namespace UnityEngine.UI
{
	public class Image : Behaviour {
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}

	public class Text : Behaviour {
	}
}
