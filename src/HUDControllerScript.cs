/*
 * Drives the in-game HUD. LevelDescriptionItem is a serializable name-and-flag pair.
 * HUDControllerScript finds its UI objects by scene name, then each frame writes the elapsed time
 * and kill count, recolours the medal texts and plays the score animation near the bronze limit.
 * It also publishes itself and the pause screen in static fields, so other scripts can call
 * PausePressed and reach the pause container, and it forwards restart and pause button presses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


//A controller that handles running the game GUI
[System.Serializable]
public class LevelDescriptionItem {
    public string name;
    public bool active;
}

/// <summary>
/// Scene HUD showing the level time, zombie count and the three medal times, with the best medal
/// still reachable shown in white. InitFromSetup must run before the first Update, because Update
/// uses the fields it fills. A level without level info shows no medals.
/// </summary>
public class HUDControllerScript : MonoBehaviour, IMoveHandler {
    private GameObject joystickGO;
    private JoystickScript joystickScr;
	/// <summary>
	/// Both static handles are set in InitFromSetup; PlayerScript calls PausePressed through
	/// script.
	/// </summary>
	public static UI_Paused pausedContainerScr;
	public static HUDControllerScript script;
    /// <summary>
    /// Ordered bronze, silver, gold, so index i matches medal level i+1 in Update.
    /// </summary>
    private List<Text> stars = new List<Text>();
    private Text goldText,silverText,bronzeText;
    private Animation scoreTextAnim;
    public static GameObject pausedContainer;
    private Text scoreText;
    private Text zombiesToKillText;

    private void Start() {
    }

    public void SetJoypad() {
		joystickGO = null;
        if (joystickGO)
        {
            joystickScr = joystickGO.GetComponent<JoystickScript>();
        }
    }

    //----------------------------------------------------------------------
    private void UpdateJoypad() {

        // only update if we have a joystick
		if (joystickGO == null) {
			return;
		}

        if (PreferencesScript.controlMethod == PreferencesScript.ControlMethod.Joypad)
        {
            joystickGO.SetActive(true);
        }
        else
        {
            joystickGO.SetActive(false);
        }
    }
    //----------------------------------------------------------------------
    public JoystickScript GetJoystick() {
        return joystickScr;
    }
    //----------------------------------------------------------------------
    public void InitFromSetup(LevelControllerScript levelController) {
        script = this;

        // GameObject.Find only returns active objects, so PauseScreen must be active in the scene
        // when this runs; it is hidden a few lines later.
        pausedContainer = GameObject.Find("PauseScreen");
		pausedContainerScr = pausedContainer.GetComponent<UI_Paused>();
		scoreText = GameObject.Find("TextScore").GetComponentInChildren<Text>();
		scoreTextAnim = GameObject.Find("TextScore").GetComponentInChildren<Animation>();
		zombiesToKillText = GameObject.Find("TextZombiesToKill").GetComponentInChildren<Text>();
		pausedContainer.SetActive(false);
        
        // Without level info the medal texts stay null, and SetTextColor skips them.
        if (levelController.levelInfoScript != null) {
            
            goldText = GameObject.Find("TextGold").GetComponentInChildren<Text>();
            goldText.text = levelController.levelInfoScript.goldTime.ToString("0.0");

            silverText = GameObject.Find("TextSilver").GetComponentInChildren<Text>();
            silverText.text = levelController.levelInfoScript.silverTime.ToString("0.0");

            bronzeText = GameObject.Find("TextBronze").GetComponentInChildren<Text>();
            bronzeText.text = levelController.levelInfoScript.bronzeTime.ToString("0.0");
            
            
        }
        
        
        // Entries can be null, but the list always gets three of them, so stars[0] to stars[2]
        // stay valid for Update.
        stars.Add(bronzeText);
        stars.Add(silverText);
        stars.Add(goldText);

        SetTextColor(stars[0], Color.gray);
        SetTextColor(stars[1], Color.gray);
        SetTextColor(stars[2], Color.gray);

		// ----------------------------------------------------------
		// destroy debug text if not debug build

		if (!Debug.isDebugBuild) {
			var rmObject = GameObject.Find("TextDebug");
			Destroy(rmObject);
		}
		// ----------------------------------------------------------


        scoreTextAnim.playAutomatically = false;
        // Stopped here so the score only flashes once Update calls Play near the bronze limit.
        scoreTextAnim.Stop();
    }

    private void SetTextColor(Text t, Color col) {
        if (t == null) { return; }
        t.color = col;
    }

	//----------------------------------------------------------------------
	private void Update() {

        UpdateJoypad();
		
        scoreText.text = GameVars.levelTime.ToString("0.0");
        zombiesToKillText.text = GameVars.zombiesKilled + "/" + GameVars.totalZombies;

        // no level info, no medals to light
        if (LevelControllerScript.Inst().levelInfoScript == null) {
            DoDebugText();
            return;
        }

        // update stars
		float time = GameVars.levelTime;

		// The checks run from loosest to strictest and each one overwrites the last, so level ends
		// as the best medal still within time; with bronze 60, silver 45, gold 30 and a time of
		// 40, level becomes 2 (silver).
		int level = 0;
        if (time <= LevelControllerScript.Inst().levelInfoScript.bronzeTime) { level = 1; }
        if (time <= LevelControllerScript.Inst().levelInfoScript.silverTime) { level = 2; }
        if (time <= LevelControllerScript.Inst().levelInfoScript.goldTime)   { level = 3; }

        SetTextColor(stars[0], Color.gray);
        SetTextColor(stars[1], Color.gray);
        SetTextColor(stars[2], Color.gray);

        for (int i = 0; i < 3; i++) {
            var li = i + 1;
            if (li == level) {
                SetTextColor(stars[i], Color.white);
            }
        }

        // near bronze, flash up
        if (time > LevelControllerScript.Inst().levelInfoScript.bronzeTime-10) {
            // Starts 10 seconds before the bronze limit and the condition stays true on every
            // later frame; with bronze 60, any time above 50 triggers it.
            scoreTextAnim.Play();
        }

		DoDebugText();
    }

    //----------------------------------------------------------------------
    private void DoDebugText()  {

        if (!Debug.isDebugBuild) { return; }


        // Looked up by name each frame; non-debug builds return above, since InitFromSetup
        // destroyed this object there.
        Text debugText = GameObject.Find("TextDebug").GetComponentInChildren<Text>();

        debugText.text = "Level: " + Application.loadedLevelName;
    }


    public void RestartPressed() {
        // Reloads the current scene by its index through the legacy Application API.
        Application.LoadLevel(Application.loadedLevel);
		Debug.Log("RESTART PRESSED");
    }


    public void PausePressed() {
		Debug.Log("PAUSE PRESSED");
		GameControllerScript.TogglePause();
    }

	public void OnMove(AxisEventData eventData)
	{
		Debug.Log("eventdata " + eventData.moveDir);
	}
    //----------------------------------------------------------------------
    public void SetPauseActive(bool active) {

		if (pausedContainer == null) {
			Debug.LogError("HUD/Pause container is null. You've probably turned it off in the prefab by mistake");
			return;
		}

        if (active)
        {
			pausedContainerScr.Pause();
        }
        else
        {
			pausedContainerScr.Unpause();
        }
    }
}
