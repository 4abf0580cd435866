using UnityEngine;

/// <summary>
/// On the object named "Fade": fades the screen to dark and back by drawing a full-screen overlay
/// whose alpha moves each frame toward the direction set by BeginFade.
/// </summary>
public class Fading : MonoBehaviour {

	public Texture2D fadeOutTexture;							// overlay texture
	public float fadeSpeed = 0.8f;								// alpha change per second
	float alpha;												// overlay alpha, 0 clear to 1 dark
	int fadeDir;												// 1 fades to dark, -1 back in

	void OnGUI () {
		alpha = Mathf.Clamp01(alpha + fadeDir * fadeSpeed * Time.deltaTime);
		if (alpha > 0f) {
			GUI.color = new Color(0f, 0f, 0f, alpha);
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), fadeOutTexture);
		}
	}

	// Starts the fade and returns the seconds it takes.
	public float BeginFade (int direction) {
		fadeDir = direction;
		return 1f / fadeSpeed;
	}
}
