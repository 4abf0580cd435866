using UnityEngine;

/// <summary>
/// Health of the player, an enemy or a stick's holder.
/// </summary>
public class DamageController : MonoBehaviour {

	public bool Died;
}
