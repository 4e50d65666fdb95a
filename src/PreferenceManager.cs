using UnityEngine;

/// <summary>
/// The player's settings and progress, kept in PlayerPrefs.
/// </summary>
public static class PreferenceManager
{
	public const string SOUND_STATUS = "SOUND_STATUS";
	public const string AIRSTRIKE_TUTORIAL_PLAYED = "AIRSTRIKE_TUTORIAL_PLAYED";
	public const string ADS_REMOVED = "ADS_REMOVED";

	/// <summary>
	/// Sound is on unless it was turned off.
	/// </summary>
	public static bool getSoundStatus()
	{
		return PlayerPrefs.GetInt(SOUND_STATUS, 1) != 0;
	}

	public static int getAirStrikeTutorialPlayed()
	{
		return PlayerPrefs.GetInt(AIRSTRIKE_TUTORIAL_PLAYED, 0);
	}

	/// <summary>
	/// Whether the remove-ads purchase was made; only that purchase sets the key.
	/// </summary>
	public static bool AdsRemoved
	{
		get { return PlayerPrefs.GetInt(ADS_REMOVED, 0) != 0; }
	}
}
