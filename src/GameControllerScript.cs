using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// One per game. Holds the master mixer, starts the ad classes, and pauses the game by stopping game
/// time and showing the HUD's pause screen.
/// </summary>
public class GameControllerScript : MonoBehaviour {

	public AudioMixer masterAudioMixer;

	static GameControllerScript script;
	bool isPaused = false;

	//----------------------------------------------------------------------
	void Awake() {
		script = this;
		AdController.InitOnce();
		AdMediator.InitOnce();
	}

	public static GameControllerScript Script() {
		return script;
	}

	//----------------------------------------------------------------------
	public static void TogglePause() {
		script.isPaused = !script.isPaused;
		Time.timeScale = script.isPaused ? 0 : 1;
		HUDControllerScript.script.SetPauseActive(script.isPaused);
	}
}
