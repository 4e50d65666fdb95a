/// <summary>
/// Spawn order of Stand-and-Deliver and Point-A-to-B levels.
/// </summary>
public class SADLevelManager : LevelManager
{
	public SADLevelManager(LevelData pLevelData) : base(pLevelData)
	{
	}

	public int getTotalEnemies()
	{
		return getCurrentLevelTotalEnemies();
	}

	/// <summary>
	/// Stand and Deliver: each of the level's enemies once, then 404.
	/// </summary>
	public int generateSADEnemyId()
	{
		return nextEnemyId();
	}

	/// <summary>
	/// Point A to B: enemies keep coming, the level's mix over again once it is spent, until the
	/// level ends; 404 only for a level without enemies.
	/// </summary>
	public int generatePABEnemyId()
	{
		int id = nextEnemyId();
		if (id == 404)
		{
			enemiesLeft = (int[])levelData.enemyCount.Clone();
			id = nextEnemyId();
		}
		return id;
	}

	/// <summary>
	/// How many of the kind the level holds.
	/// </summary>
	public int getEnemyData(int pEnemyType)
	{
		return levelData.enemyCount[pEnemyType];
	}
}
