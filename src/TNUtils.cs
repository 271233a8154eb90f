/// <summary>
/// Small maths helpers.
/// </summary>
public class TNUtils {

	// Maps value linearly from inMin..inMax to outMin..outMax.
	public static float ScaleTo(float outMin, float outMax, float inMin, float inMax, float value) {
		return outMin + (value - inMin) * (outMax - outMin) / (inMax - inMin);
	}
}
