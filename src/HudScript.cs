using UnityEngine;

/// <summary>
/// The level's HUD: escaped enemies against the level's limit, and the enemies remaining.
/// </summary>
public class HudScript : MonoBehaviour
{
	public TextMesh escapedText;
	public TextMesh remainingText;

	public void updateHUD()
	{
		escapedText.text = "Escaped: " + LMC.g_enemiesEscaped + "/" + LMC.currentLevelData.PABEscapeCount;
		remainingText.text = "Remaining: " + LMC.g_enemyUnitsRemaining;
	}
}
