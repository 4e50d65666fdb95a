using UnityEngine;

/// <summary>
/// One place a level can be played at: the parents of its soldier, tank and helicopter spawn
/// points.
/// </summary>
public class LevelPositionData : MonoBehaviour
{
	public GameObject SoldierSpawnPointParent;
	public GameObject TankSpawnPointParent;
	public GameObject CopterSpawnPointParent;
}
