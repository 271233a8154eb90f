using UnityEngine;

/// <summary>
/// A zombie. The rock (tag "Player") squashes it on contact: that counts one kill, and the body stays
/// in the scene dead. state 100 means dead, as for the player.
/// </summary>
public class ZombieScript : BaseGO {

	public bool IsAlive() {
		return state < 100;
	}

	void OnCollisionEnter(Collision collision) {
		if (!IsAlive() || collision.gameObject.tag != "Player") {
			return;
		}

		state = 100;
		GameVars.zombiesKilled++;
	}
}
