using UnityEngine;
using System;

/// <summary>
/// Base of the enemies. A Stand-and-Deliver enemy heads for the player; a Point-A-to-B enemy heads
/// for its exit and leaves the scene there. Its death, sent by its HealthController, counts it off.
/// </summary>
public class EnemyScript : MonoBehaviour
{
	public static event Action OnEnemyExit;
	public static event Action OnEnemyKilled;

	public EnemyAnimScript animScript;

	private Transform exitPoint;

	protected void goForPlayer()
	{
		goTo(FindObjectOfType<PlayerScript>().transform.position);
	}

	protected void goForExit(Transform pExit)
	{
		exitPoint = pExit;
		goTo(pExit.position);
	}

	private void goTo(Vector3 pDestination)
	{
		NavMeshAgent agent = GetComponent<NavMeshAgent>();
		agent.enabled = true;
		agent.SetDestination(pDestination);
	}

	private void Update()
	{
		// Within a unit of the exit the enemy has escaped: it goes back to its pool.
		if (exitPoint != null && Vector3.Distance(transform.position, exitPoint.position) < 1f)
		{
			exitPoint = null;
			LMC.totalEnemyUnitsInScene--;
			gameObject.SetActive(false);
			if (OnEnemyExit != null)
				OnEnemyExit();
		}
	}

	/// <summary>
	/// A dead enemy stops where it is and is counted off the level.
	/// </summary>
	protected void HealthControllerDeathHook()
	{
		exitPoint = null;
		GetComponent<NavMeshAgent>().enabled = false;
		LMC.g_enemyUnitsRemaining--;
		LMC.totalEnemyUnitsInScene--;
		if (OnEnemyKilled != null)
			OnEnemyKilled();
	}
}
