using UnityEngine;

/// <summary>
/// The level's medal times in seconds: at or under goldTime wins gold, and so on.
/// </summary>
public class LevelInfoScript : MonoBehaviour {
	public float goldTime;
	public float silverTime;
	public float bronzeTime;
}
