using UnityEngine;

/// <summary>
/// The gameplay menu's state, read by the player.
/// </summary>
public class MenuGameplay : MonoBehaviour {

	public bool paused;
	public static bool GameHasJustStarted;
	public static bool playerHasStick;
}
