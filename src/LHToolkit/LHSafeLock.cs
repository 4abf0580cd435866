using UnityEngine;

namespace LHToolkit
{
	/// <summary>
	/// A lock that LHContainer spawns at its activator; the minigame itself is not in this code.
	/// </summary>
	public class LHSafeLock : MonoBehaviour {

		public string requiredTool = string.Empty;				// tool the lock needs
		public int requiredToolIndex;						// inventory slot of the tool, set by the container
		internal Transform lockParent;							// container that spawned the lock
		internal GameObject activator;							// activator that opened it
	}
}
