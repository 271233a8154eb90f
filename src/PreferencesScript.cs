using UnityEngine;

/// <summary>
/// The player's settings: how the rock is steered, how strongly, and the tilt calibration.
/// </summary>
public class PreferencesScript {

	public enum ControlMethod {
		Tilt,
		Joypad,
	}

	public static ControlMethod controlMethod = ControlMethod.Tilt;

	// 0..1; PlayerScript maps it to a force multiplier of 0.5..1.5.
	public static float sensitivity = 0.5f;

	// Rotates the accelerometer reading so the calibrated pose reads as level.
	public static Quaternion inputCalibrationQuaternion = Quaternion.identity;
}
