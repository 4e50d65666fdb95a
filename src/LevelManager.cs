/// <summary>
/// Hands out a level's enemies kind by kind from its counts. Making one starts the level: nothing
/// spawned, escaped or over yet.
/// </summary>
public class LevelManager
{
	protected LevelData levelData;
	protected int[] enemiesLeft;

	public LevelManager(LevelData pLevelData)
	{
		levelData = pLevelData;
		enemiesLeft = (int[])pLevelData.enemyCount.Clone();
		Constants.totalSpawn = 0;
		LMC.totalEnemyUnitsInScene = 0;
		LMC.g_enemiesEscaped = 0;
		LMC.gameplayOver = false;
	}

	public int getCurrentLevelTotalEnemies()
	{
		int total = 0;
		foreach (int count in levelData.enemyCount)
			total += count;
		return total;
	}

	/// <summary>
	/// The first kind that still has enemies to spawn, counted off; 404 once all are spawned.
	/// </summary>
	protected int nextEnemyId()
	{
		for (int i = 0; i < enemiesLeft.Length; i++)
		{
			if (enemiesLeft[i] > 0)
			{
				enemiesLeft[i]--;
				Constants.totalSpawn++;
				return i;
			}
		}
		return 404;
	}

	/// <summary>
	/// Every fifth spawn is a squad (-1), the others one enemy.
	/// </summary>
	public int generateEnemySpawnId()
	{
		return Constants.totalSpawn % 5 == 4 ? -1 : nextEnemyId();
	}

	/// <summary>
	/// The next three enemies, spawned together.
	/// </summary>
	public int[] getEnemySquad()
	{
		return new int[] { nextEnemyId(), nextEnemyId(), nextEnemyId() };
	}
}
