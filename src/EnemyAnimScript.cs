using UnityEngine;

/// <summary>
/// An enemy's look: cop or gangster.
/// </summary>
public class EnemyAnimScript : MonoBehaviour
{
	public LMC.EnemyClass eClass;
}
