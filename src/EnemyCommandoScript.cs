/*
 * Starts the commando's navigation toward the player, or toward an exit where it escapes.
 */
using UnityEngine;

/// <summary>
/// Rocket-carrying commando enemy.
/// </summary>
public class EnemyCommandoScript : EnemyScript
{
	public void onRocketSpawnSAD(int pCount)
	{
		goForPlayer();
	}

	public void onRocketSpawnPAB(int pCount, Transform pExit)
	{
		goForExit(pExit);
	}
}
