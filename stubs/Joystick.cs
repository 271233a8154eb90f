// Stand-in for the touch stick, which can't be had here: the host sets where the stick is pushed.
using UnityEngine;

public class Joystick : MonoBehaviour {
	public Vector2 position;
}
