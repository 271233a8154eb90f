using UnityEngine;

/// <summary>
/// Marks the HUD's on-screen joystick.
/// </summary>
public class JoystickScript : MonoBehaviour {
}
