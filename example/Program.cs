// The start. It does the host's part and no more: Level.LayOut builds one level as its scene would,
// and Main tilts the device, reports the rock's contacts with the zombies as the physics would, runs
// the frames and prints what the HUD shows once a second.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Level {

	// The objects, names, tags and components that the scripts look up.
	public static void LayOut() {
		Application.loadedLevelName = "Graveyard";
		new GameObject("GameController").AddComponent<GameControllerScript>().masterAudioMixer = new AudioMixer();

		var hub = new GameObject("SoundHub");
		hub.AddComponent<AudioSource>();
		hub.AddComponent<AudioHolderScript>().audioClips =
			new[] { "music_graveyard", "sfx_rock_smash", "sfx_trampoline" }.Select(n => new AudioClip { name = n }).ToList();

		var hud = new GameObject("HUD").AddComponent<HUDControllerScript>();
		new GameObject("PauseScreen").AddComponent<UI_Paused>();
		foreach (var text in new[] { "TextScore", "TextZombiesToKill", "TextGold", "TextSilver", "TextBronze", "TextDebug" }) {
			new GameObject(text).AddComponent<Text>();
		}
		GameObject.Find("TextScore").AddComponent<Animation>();
		new GameObject("RightJoystick").AddComponent<Joystick>();

		var level = new GameObject("LevelController");
		var info = level.AddComponent<LevelInfoScript>();
		info.goldTime = 5;
		info.silverTime = 8;
		info.bronzeTime = 15;
		var controller = level.AddComponent<LevelControllerScript>();
		controller.levelInfoScript = info;
		controller.hudController = hud;

		new GameObject("GameCamera");
		new GameObject("ZombieFinderObj");
		var rock = Body("Rock", "Player", Vector3.zero);
		rock.AddComponent<PlayerScript>().brokenPrefab = Body("BrokenRock", "Untagged", new Vector3(0, -100, 0));
		new GameObject("Shadow").AddComponent<Projector>().transform.parent = rock.transform;

		for (int i = 1; i <= 3; i++) {
			Body("Zombie" + i, "Zombie", new Vector3(0, 0, 3 * i)).AddComponent<ZombieScript>();
		}

		var barrier = Body("Barrier", "DeathObj", new Vector3(6, 0, 0)).AddComponent<MovingBarrierScript>();
		barrier.startDelay = 1;
		barrier.moveTime = 2;
		barrier.waitTime = 1;
		barrier.speed = 2;
		Body("Plank", "Untagged", new Vector3(-6, 0, 0)).AddComponent<Plank>();
	}

	static GameObject Body(string name, string tag, Vector3 position) {
		var body = new GameObject(name) { tag = tag };
		body.transform.position = position;
		body.AddComponent<Rigidbody>();
		body.AddComponent<Collider>();
		return body;
	}

	// A body touches the rock when their centres are less than a unit apart.
	public static void ReportContacts(GameObject rock, HashSet<GameObject> touching) {
		foreach (var zombie in GameObject.FindGameObjectsWithTag("Zombie")) {
			if ((zombie.transform.position - rock.transform.position).magnitude < 1 && touching.Add(zombie)) {
				zombie.SendMessage("OnCollisionEnter", new Collision(rock));
				rock.SendMessage("OnCollisionEnter", new Collision(zombie));
			}
		}
	}

	public static string Hud() {
		Text Shown(string name) => GameObject.Find(name).GetComponent<Text>();
		var lit = new[] { "Gold", "Silver", "Bronze" }.FirstOrDefault(m => Shown("Text" + m).color.Equals(Color.white));
		return $"time {Shown("TextScore").text}  zombies {Shown("TextZombiesToKill").text}  medal lit: {lit ?? "none"}";
	}

	static void Main() {
		LayOut();
		var rock = GameObject.Find("Rock");
		var touching = new HashSet<GameObject>();

		// The phone is tilted forward, towards the zombies.
		Input.acceleration = new Vector3(0, 0.5f, 0);
		for (int frame = 1; frame <= 30 * 50 && LevelControllerScript.IsInPlay(); frame++) {
			ReportContacts(rock, touching);
			Engine.Frame();
			if (frame % 50 == 0) {
				Console.WriteLine(Hud());
			}
		}
		Console.WriteLine(Hud());
	}
}
