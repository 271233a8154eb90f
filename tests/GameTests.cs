using System;
using System.IO;
using System.Linq;
using System.Reflection;
using InControl;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The engine and the game hold statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test lays the level out as the start does, then plays it on the stand-in engine.
public class GameTests {
	readonly StringWriter log = new StringWriter(), errors = new StringWriter();

	public GameTests() {
		Engine.Clear();
		SKUHelper.sku = SKUHelper.SKU.GooglePlay;
		PreferencesScript.controlMethod = PreferencesScript.ControlMethod.Tilt;
		PreferencesScript.sensitivity = 0.5f;
		PreferencesScript.inputCalibrationQuaternion = Quaternion.identity;
		Debug.isDebugBuild = false;
		InputManager.held.Clear();
		LevelManager.currentLevelIndex = 0;
		Console.SetOut(log);
		Console.SetError(errors);
	}

	static void Frames(int count) {
		for (int i = 0; i < count; i++) { Engine.Frame(); }
	}

	static GameObject Find(string name) => GameObject.Find(name);
	static Text Text(string name) => Find(name).GetComponent<Text>();
	static Rigidbody Body(string name) => Find(name).GetComponent<Rigidbody>();
	static PlayerScript Player => Find("Rock").GetComponent<PlayerScript>();
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-4f) =>
		Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, was ({actual.x}, {actual.y}, {actual.z})");
	static GameObject[] Untagged(string name) => GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == name).ToArray();
	static void Touch(string name, string other) => Find(name).SendMessage("OnCollisionEnter", new Collision(Find(other)));

	[Fact]
	public void LevelStartSetsUpTheHud() {
		Level.LayOut();
		Frames(1);
		Assert.Equal(new[] { "5.0", "8.0", "15.0" }, new[] { "TextGold", "TextSilver", "TextBronze" }.Select(t => Text(t).text));
		Assert.Equal(3, GameVars.totalZombies);
		Assert.Null(Find("PauseScreen"));
		Assert.Null(Find("TextDebug"));

		// A level without level info still runs its HUD, with no medals.
		Engine.Clear();
		Level.LayOut();
		Find("LevelController").GetComponent<LevelControllerScript>().levelInfoScript = null;
		Frames(1);
		GameVars.levelTime = 6.25f;
		Frames(1);
		Assert.Equal("6.3", Text("TextScore").text);
		Assert.Equal("", Text("TextGold").text);
	}

	[Fact]
	public void HudShowsTimeKillsBestMedalAndDebugText() {
		Debug.isDebugBuild = true;
		Level.LayOut();
		Frames(1);
		string Lit() => string.Concat(new[] { "TextGold", "TextSilver", "TextBronze" }.Select(t => Text(t).color.Equals(Color.white) ? "1" : "0"));
		var scoreAnim = Find("TextScore").GetComponent<Animation>();
		Assert.Equal("100", Lit());
		Assert.False(scoreAnim.isPlaying);

		GameVars.levelTime = 6.25f;
		GameVars.zombiesKilled = 1;
		Frames(1);
		Assert.Equal("6.3", Text("TextScore").text);
		Assert.Equal("1/3", Text("TextZombiesToKill").text);
		Assert.Equal("010", Lit());
		Assert.True(scoreAnim.isPlaying);
		Assert.Equal("Level: Graveyard", Text("TextDebug").text);

		GameVars.levelTime = 15.5f;
		Frames(1);
		Assert.Equal("000", Lit());
	}

	[Fact]
	public void SquashingEveryZombieCompletesTheLevel() {
		Level.LayOut();
		Frames(50);
		Assert.Equal(1f, GameVars.levelTime, 3);

		Touch("Zombie1", "Rock");
		Touch("Zombie1", "Rock");
		Touch("Zombie2", "Plank");
		Assert.Equal(1, GameVars.zombiesKilled);
		Assert.False(Find("Zombie1").GetComponent<ZombieScript>().IsAlive());

		Touch("Zombie2", "Rock");
		Touch("Zombie3", "Rock");
		Frames(1);
		Assert.False(LevelControllerScript.IsInPlay());
		Assert.Contains("Level Complete!", log.ToString());
		Assert.Equal(1, LevelManager.currentLevelIndex);
		Assert.NotNull(Find("Zombie1"));

		var time = GameVars.levelTime;
		Frames(10);
		Assert.Equal(time, GameVars.levelTime);
	}

	[Fact]
	public void TiltIsCalibratedScaledBySensitivityAndCapped() {
		// The calibration turns a sideways tilt into a forward one.
		PreferencesScript.inputCalibrationQuaternion = Quaternion.Euler(0, 0, 90);
		PreferencesScript.sensitivity = 0;
		Input.acceleration = new Vector3(0.1f, 0, 0);
		Level.LayOut();
		Frames(1);
		// 0.1 * 10 * 10 * 0.5 = 5, as a force over one 0.02 s step, applied for another.
		Near(new Vector3(0, 0, 0.002f), Body("Rock").velocity, 1e-6f);

		Engine.Clear();
		PreferencesScript.sensitivity = 1;
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Level.LayOut();
		Frames(1);
		// 75 is cut to maxforce, 10.
		Near(new Vector3(0, 0, 0.004f), Body("Rock").velocity, 1e-6f);
	}

	[Fact]
	public void TouchStickAndGamepadReplaceTheTilt() {
		Input.acceleration = new Vector3(0, 0.5f, 0);
		PreferencesScript.controlMethod = PreferencesScript.ControlMethod.Joypad;
		Level.LayOut();
		Find("RightJoystick").GetComponent<Joystick>().position = new Vector2(-0.5f, 0);
		Frames(1);
		Near(new Vector3(-0.002f, 0, 0), Body("Rock").velocity, 1e-6f);

		Engine.Clear();
		SKUHelper.sku = SKUHelper.SKU.FireTV;
		InputManager.held.Add(InputControlType.DPadUp);
		Level.LayOut();
		Frames(1);
		Near(new Vector3(0, 0, 0.004f), Body("Rock").velocity, 1e-6f);
	}

	[Fact]
	public void IceSpeedCapsAndPlayStateLimitThePush() {
		Input.acceleration = new Vector3(0, 0.5f, 0);
		Level.LayOut();
		Frames(1);
		var rock = Body("Rock");
		var slidey = new GameObject("Ice") { tag = "Slidey" };
		Find("Rock").SendMessage("OnCollisionStay", new Collision(slidey));
		Frames(1);
		Near(new Vector3(0, 0, 0.004f), rock.velocity, 1e-6f);
		Frames(1);
		Near(new Vector3(0, 0, 0.008f), rock.velocity, 1e-6f);

		rock.velocity = new Vector3(0, 0, 6);
		Frames(1);
		Near(new Vector3(0, 0, 6), rock.velocity, 1e-6f);
		rock.velocity = new Vector3(0, 0, 12);
		Frames(1);
		Near(new Vector3(0, 0, 10), rock.velocity, 1e-6f);

		rock.velocity = Vector3.zero;
		LevelControllerScript.Inst().SetState(1, "stopped");
		Frames(1);
		Near(Vector3.zero, rock.velocity);
	}

	[Fact]
	public void CameraSnapsAboveTheRockThenClosesIn() {
		Level.LayOut();
		Player.cameraTilt = 10;
		Frames(1);
		var camera = Find("GameCamera").transform;
		Near(new Vector3(0, 2, 0), camera.position);
		Frames(1);
		Near(new Vector3(0, 1.8f, 0), camera.position);
		Near(Quaternion.Euler(100, 0, 0) * Vector3.forward, camera.rotation * Vector3.forward);
	}

	[Fact]
	public void FinderPointsAtTheNearestLiveZombie() {
		Level.LayOut();
		var finder = Find("ZombieFinderObj");
		Find("Rock").transform.position = new Vector3(3, 0, 3);
		Frames(1);
		Assert.True(finder.activeSelf);
		Near(new Vector3(3, 0.1f, 3), finder.transform.position);
		Near(new Vector3(-1, 0, 0), finder.transform.rotation * Vector3.forward);

		Touch("Zombie1", "Rock");
		Frames(1);
		Near(new Vector3(-1, 0, 1).normalized, finder.transform.rotation * Vector3.forward);

		Find("Rock").transform.position = new Vector3(1, 0, 6);
		Frames(1);
		Assert.False(finder.activeSelf);
	}

	[Fact]
	public void ShadowFollowsTheRockLookingDown() {
		Level.LayOut();
		Frames(1);
		Find("Rock").transform.position = new Vector3(2, 0, 5);
		Frames(1);
		var shadow = Find("Shadow").transform;
		Near(new Vector3(2, 0, 5), shadow.position);
		Near(Vector3.down, shadow.rotation * Vector3.forward);
	}

	[Fact]
	public void DeathObjSmashesTheRockAndThrowsBodies() {
		Level.LayOut();
		Frames(1);
		Touch("Rock", "Plank");
		Assert.Empty(Untagged("One shot audio"));
		Find("Plank").tag = "Trampoline";
		Touch("Rock", "Plank");
		Touch("Rock", "Barrier");
		Touch("Rock", "Barrier");
		Assert.Equal(new[] { "sfx_trampoline", "sfx_rock_smash" },
			Untagged("One shot audio").Select(g => g.GetComponent<AudioSource>().clip.name));
		Assert.Contains("You Died!", log.ToString());
		Assert.Single(Untagged("BrokenRock(Clone)"));
		var zombie = Body("Zombie1").velocity;
		Assert.True(zombie.z > 0 && zombie.y > 0);
		Near(Vector3.zero, Body("Zombie3").velocity);

		Frames(1);
		Assert.Null(Find("Rock"));
		Near(Vector3.zero, Find("BrokenRock(Clone)").transform.position, 0.01f);
	}

	[Fact]
	public void PauseShowsThePauseScreenAndStopsGameTime() {
		SKUHelper.sku = SKUHelper.SKU.OUYA;
		Level.LayOut();
		Frames(1);
		var hud = Find("HUD").GetComponent<HUDControllerScript>();
		hud.PausePressed();
		var time = GameVars.levelTime;
		Frames(5);
		Assert.NotNull(Find("PauseScreen"));
		Assert.Equal(time, GameVars.levelTime);

		// The gamepad's pause button, held for two frames, unpauses once.
		InputManager.held.Add(InputControlType.Action4);
		Frames(2);
		Assert.Null(Find("PauseScreen"));
		Assert.True(GameVars.levelTime > time);
	}

	[Fact]
	public void PauseWithoutPauseScreenLogsTheError() {
		Level.LayOut();
		Frames(1);
		UnityEngine.Object.Destroy(HUDControllerScript.pausedContainer);
		Frames(1);
		Find("HUD").GetComponent<HUDControllerScript>().PausePressed();
		Assert.Contains("HUD/Pause container is null", errors.ToString());
	}

	[Fact]
	public void RestartReloadsTheLevel() {
		Level.LayOut();
		Frames(1);
		Find("HUD").GetComponent<HUDControllerScript>().RestartPressed();
		Frames(1);
		Assert.Null(Find("HUD"));
		Assert.Null(Find("Rock"));
		var hub = Find("SoundHub");
		Assert.NotNull(hub);

		// The scene is laid out again, with its own sound hub; the first one stays the only one.
		Level.LayOut();
		Frames(1);
		Assert.Equal(new[] { hub }, Untagged("SoundHub"));
	}

	[Fact]
	public void SoundPlaysMusicAndOneShotsUnlessMuted() {
		Level.LayOut();
		var music = Find("SoundHub").GetComponent<AudioSource>();
		AudioHolderScript.Music("music_graveyard");
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal("music_graveyard", music.clip.name);
		music.loop = false;
		AudioHolderScript.Music("music_graveyard");
		Assert.False(music.loop);
		AudioHolderScript.Music("no_such_track");
		Assert.Null(music.clip);

		var smash = AudioHolderScript.GetClipByName("sfx_rock_smash");
		AudioHolderScript.OneShot("sfx_trampoline");
		AudioHolderScript.OneShot(smash);
		AudioHolderScript.OneShotAt("sfx_trampoline", new Vector3(1, 2, 3));
		AudioHolderScript.OneShotAtRandom(new[] { "sfx_rock_smash" }, new Vector3(4, 5, 6));
		AudioHolderScript.OneShot("no_such_sound");
		AudioHolderScript.SetMuteState(true);
		AudioHolderScript.OneShotAt(smash, Find("Rock"));
		var mixer = GameControllerScript.Script().masterAudioMixer;
		Assert.True(mixer.GetFloat("Volume", out var volume) && volume == -80);
		AudioHolderScript.SetMuteState(false);
		Assert.False(mixer.GetFloat("Volume", out _));

		var shots = Untagged("One shot audio").Select(g => g.GetComponent<AudioSource>());
		Assert.Equal(new[] { "sfx_trampoline@(0.0, 0.0, 0.0)", "sfx_rock_smash@(0.0, 0.0, 0.0)", "sfx_trampoline@(1.0, 2.0, 3.0)", "sfx_rock_smash@(4.0, 5.0, 6.0)" },
			shots.Select(s => s.clip.name + "@" + s.transform.position));
	}

	static void Uninitialise(Type adClass) =>
		adClass.GetField("isInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);

	[Fact]
	public void AdsShowOnlyOnceTheGameHasInitialisedThem() {
		Uninitialise(typeof(AdController));
		ShowResult? reward = null;
		AdController.ShowRewardAd_Unity(r => reward = r);
		Assert.False(AdController.IsIntersitialReady_Unity() || AdController.IsRewardAdReady_Unity());
		Assert.Null(reward);

		Level.LayOut();
		Assert.True(AdController.IsIntersitialReady_Unity() && AdController.IsRewardAdReady_Unity());
		AdController.ShowIntersitial_Unity();
		Assert.Contains("Finished", log.ToString());
		AdController.ShowRewardAd_Unity(r => reward = r);
		Assert.Equal(ShowResult.Finished, reward);
	}

	[Theory]
	[InlineData(SKUHelper.SKU.GooglePlay, "0000100100")]
	[InlineData(SKUHelper.SKU.OUYA, "0000000000")]
	public void AnInterstitialFollowsEveryThirdLevelFromTheFifth(SKUHelper.SKU sku, string shown) {
		SKUHelper.sku = sku;
		Uninitialise(typeof(AdMediator));
		Level.LayOut();
		string seen = "";
		for (int level = 0; level < 10; level++) {
			int before = log.ToString().Length;
			LevelManager.LevelComplete();
			seen += log.ToString().Length > before ? "1" : "0";
		}
		Assert.Equal(shown, seen);
	}

	[Fact]
	public void BarrierWaitsMovesRestsAndComesBack() {
		Level.LayOut();
		var barrier = Find("Barrier");
		barrier.GetComponent<MovingBarrierScript>().angleOffset = new Vector3(0, 90, 0);
		Frames(40);
		Near(new Vector3(6, 0, 0), barrier.transform.position);
		Frames(140);
		Near(new Vector3(10, 0, 0), barrier.transform.position, 0.05f);
		Frames(20);
		Near(new Vector3(10, 0, 0), barrier.transform.position, 0.05f);
		Frames(130);
		Near(new Vector3(6, 0, 0), barrier.transform.position, 0.05f);
	}

	[Fact]
	public void PlankSleepsFromTheStart() {
		Level.LayOut();
		Frames(1);
		Assert.True(Body("Plank").IsSleeping());
	}

	[Fact]
	public void BindingsDriveTheMoveAxesAndPausePerDevice() {
		var actions = new PlayerActions();
		InputManager.held.Add(Key.UpArrow);
		InputManager.held.Add(InputControlType.DPadLeft);
		Assert.Equal((-1f, 1f), (actions.moveAction.X, actions.moveAction.Y));
		InputManager.held.Clear();
		InputManager.held.Add(InputControlType.LeftStickRight);
		InputManager.held.Add(InputControlType.LeftStickDown);
		Assert.Equal((1f, -1f), (actions.moveAction.X, actions.moveAction.Y));
		Assert.Null(actions.debug1Action);

		bool Pauses(SKUHelper.SKU sku, object input) {
			SKUHelper.sku = sku;
			Debug.isDebugBuild = true;
			InputManager.held.Clear();
			InputManager.held.Add(input);
			return new PlayerActions().pauseAction.WasPressed;
		}
		Assert.True(Pauses(SKUHelper.SKU.GooglePlay, Key.P));
		Assert.False(Pauses(SKUHelper.SKU.GooglePlay, InputControlType.Action4));
		Assert.True(Pauses(SKUHelper.SKU.OUYA, InputControlType.Action4));
		Assert.False(Pauses(SKUHelper.SKU.OUYA, Key.Space));
		Assert.True(Pauses(SKUHelper.SKU.FireTV, Key.Return));
		Assert.True(Pauses(SKUHelper.SKU.FireTV, InputControlType.Action1));
		Assert.True(new PlayerActions().debug1Action.WasPressed);
	}

	[Fact]
	public void MoveEventIsLogged() {
		Level.LayOut();
		Find("HUD").GetComponent<HUDControllerScript>().OnMove(new AxisEventData { moveDir = MoveDirection.Left });
		Assert.Contains("eventdata Left", log.ToString());
	}
}
