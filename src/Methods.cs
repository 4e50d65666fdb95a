using UnityEngine;

/// <summary>
/// Small helpers for the level scripts.
/// </summary>
public static class Methods
{
	/// <summary>
	/// Set while the game is paused; the spawners skip their spawns meanwhile.
	/// </summary>
	public static bool paused;

	public static bool isPaused()
	{
		return paused;
	}

	/// <summary>
	/// A whole number from min to max, both included.
	/// </summary>
	public static int getRandomNumber(int min, int max)
	{
		return Random.Range(min, max + 1);
	}
}
