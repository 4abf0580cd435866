using UnityEngine;

/// <summary>
/// Bullet script; its flag ends the game for every script.
/// </summary>
public class AS_Bullet : MonoBehaviour {

	public static bool isGameOver;
}
