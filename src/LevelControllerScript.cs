using UnityEngine;

/// <summary>
/// One per level. At start it resets the level's figures, counts the zombies and sets up the HUD;
/// while in play it runs the level clock, and once every zombie is squashed it ends the level as
/// complete. state 0 is in play, 1 died, 2 complete.
/// </summary>
public class LevelControllerScript : BaseGO {

	public LevelInfoScript levelInfoScript;
	public HUDControllerScript hudController;

	static LevelControllerScript inst;

	//----------------------------------------------------------------------
	public static LevelControllerScript Inst() {
		return inst;
	}

	public static bool IsInPlay() {
		return inst.state == 0;
	}

	//----------------------------------------------------------------------
	void Awake() {
		inst = this;
	}

	void Start() {
		GameVars.levelTime = 0;
		GameVars.zombiesKilled = 0;
		GameVars.totalZombies = GameObject.FindGameObjectsWithTag("Zombie").Length;
		hudController.InitFromSetup(this);
	}

	void Update() {
		if (!IsInPlay()) {
			return;
		}

		// Game time: it stands still while the game is paused.
		GameVars.levelTime += Time.deltaTime;

		if (GameVars.zombiesKilled >= GameVars.totalZombies) {
			SetState(2, "Level Complete!");
			LevelManager.LevelComplete();
		}
	}

	//----------------------------------------------------------------------
	public void SetState(int newState, string message) {
		state = newState;
		Debug.Log(message);
	}
}
