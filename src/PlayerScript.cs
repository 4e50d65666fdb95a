using UnityEngine;

/// <summary>
/// The player's tank; its life is its HealthController's.
/// </summary>
public class PlayerScript : MonoBehaviour
{
	public bool isPlayerDead()
	{
		return GetComponent<HealthController>().health <= 0;
	}

	public void setDamage(float pDamage)
	{
		GetComponent<HealthController>().getHitWithDamage(pDamage);
	}
}
