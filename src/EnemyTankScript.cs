/*
 * Sends the enemy tank to the player, or to an exit where it escapes.
 */
using UnityEngine;

/// <summary>
/// Tank enemy.
/// </summary>
public class EnemyTankScript : EnemyScript
{
	public void onTankSpawnSAD(int pCount)
	{
		goForPlayer();
	}

	public void onTankSpawnPAB(int pCount, Transform pExit)
	{
		goForExit(pExit);
	}
}
