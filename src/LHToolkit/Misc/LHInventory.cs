using UnityEngine;

namespace LHToolkit.Misc
{
	/// <summary>
	/// The activator's tools, read by LHContainer to see whether a lock can be opened.
	/// </summary>
	public class LHInventory : MonoBehaviour {

		public Slot[] inventory;									// tools held

		[System.Serializable]
		public class Slot
		{
			public string tool;										// tool name
			public int count;										// how many are held
		}
	}
}
