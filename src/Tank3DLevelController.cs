using UnityEngine;

/// <summary>
/// Keeps the level's count of enemy units.
/// </summary>
public class Tank3DLevelController : MonoBehaviour
{
    /// <summary>
    /// Enemy units still alive: every object carrying an enemy tag. Dead wrecks have their tag
    /// cleared, so they drop out.
    /// </summary>
    public int RemainingEnemies()
    {
        return GameObject.FindGameObjectsWithTag("EnemyTank").Length + GameObject.FindGameObjectsWithTag("SAM").Length
            + GameObject.FindGameObjectsWithTag("heli").Length + GameObject.FindGameObjectsWithTag("enemy").Length;
    }
}
