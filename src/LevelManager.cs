/// <summary>
/// Keeps the index of the level being played, and moves on when one is completed.
/// </summary>
public class LevelManager {

	public static int currentLevelIndex = 0;

	public static void LevelComplete() {
		AdMediator.Update();
		currentLevelIndex++;
	}
}
