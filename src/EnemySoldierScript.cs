/*
 * Sends the soldier to the player or to an exit, and plays its step sound.
 */
using UnityEngine;

/// <summary>
/// Foot soldier enemy.
/// </summary>
public class EnemySoldierScript : EnemyScript
{
	public AudioSource stepSound;

	public void playStepSound()
	{
		stepSound.Play();
	}

	public void onSoldierSpawnSAD(int pCount)
	{
		goForPlayer();
	}

	public void onSoldierSpawnPAB(int pCount, Transform pExit)
	{
		goForExit(pExit);
	}
}
