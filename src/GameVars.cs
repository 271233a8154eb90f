/// <summary>
/// The figures of the level being played. LevelControllerScript resets them at level start.
/// </summary>
public class GameVars {
	public static float levelTime = 0;
	public static int zombiesKilled = 0;
	public static int totalZombies = 0;
}
