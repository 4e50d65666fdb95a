using UnityEngine;

/// <summary>
/// The level's HUD: escaped enemies against the level's limit.
/// </summary>
public class HudScript : MonoBehaviour
{
	public TextMesh escapedText;

	public void updateHUD()
	{
		escapedText.text = "Escaped: " + LMC.g_enemiesEscaped + "/" + LMC.currentLevelData.PABEscapeCount;
	}
}
