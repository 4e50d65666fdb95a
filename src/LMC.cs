/// <summary>
/// The running level's shared state: its data, the enemy counts and whether gameplay is over.
/// </summary>
public static class LMC
{
	public enum EnemyClass
	{
		Cop,
		Gangster,
	}

	public static LevelData currentLevelData;
	public static bool isTestMode;
	public static bool gameplayOver;
	public static int g_enemyUnitsRemaining;
	public static int g_enemiesEscaped;
	public static int totalEnemyUnitsInScene;
}
