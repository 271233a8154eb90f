using UnityEngine;

/// <summary>
/// The HUD's pause screen, on the "PauseScreen" object: shown while the game is paused.
/// </summary>
public class UI_Paused : MonoBehaviour {

	public void Pause() {
		gameObject.SetActive(true);
	}

	public void Unpause() {
		gameObject.SetActive(false);
	}
}
