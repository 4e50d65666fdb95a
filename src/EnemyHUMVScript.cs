/*
 * Sends the HUM-V to the player, or to an exit where it escapes.
 */
using UnityEngine;

/// <summary>
/// HUM-V enemy.
/// </summary>
public class EnemyHUMVScript : EnemyScript
{
	public void onHUMVSpawnSAD(int pCount)
	{
		goForPlayer();
	}

	public void onHUMVSpawnPAB(int pCount, Transform pExit)
	{
		goForExit(pExit);
	}
}
