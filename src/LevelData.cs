using System;

/// <summary>
/// One level's setup: its time, mission, spawn position and enemies.
/// </summary>
[Serializable]
public class LevelData
{
	public enum MissionType
	{
		StandAndDeliver,
		PointAtoB,
	}

	public float levelTime;
	public float startDelay;
	public MissionType missionType;
	public int SADLevelPosition;
	public int PABLevelPosition;
	public LMC.EnemyClass unitType;
	/// <summary>
	/// How many of each kind the level holds: 0 soldier, 1 commando, 2 HUM-V, 3 helicopter, 4 tank.
	/// </summary>
	public int[] enemyCount;
	/// <summary>
	/// Point A to B: the player dies when this many enemies have escaped.
	/// </summary>
	public int PABEscapeCount;
}
