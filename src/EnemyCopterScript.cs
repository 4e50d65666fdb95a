using UnityEngine;

/// <summary>
/// Helicopter enemy.
/// </summary>
public class EnemyCopterScript : EnemyScript
{
	private bool isDead;

	public void onCopterSpawnSAD(int pCount)
	{
		goForPlayer();
	}

	public void onCopterSpawnPAB(int pCount, Transform pExit)
	{
		goForExit(pExit);
	}

	/// <summary>
	/// A helicopter's HealthController sends no death hook: the rocket that killed it calls this,
	/// which counts it off, explodes it and removes it (destroyed, as a dead copy must not come back
	/// from the pool). Rockets arriving in the same frame call it again before it is gone: only the
	/// first call counts.
	/// </summary>
	public void playDeathAnimation()
	{
		if (isDead)
			return;
		isDead = true;
		HealthControllerDeathHook();
		Instantiate(GetComponent<HealthController>().explosionParticle, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}
