using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Score screen state on "GameManager"; the screens themselves are not in this code.
/// </summary>
public class ScoreManager : MonoBehaviour {

	public Text JetInstructions;
	public bool gameOverWithSuccess;
}
