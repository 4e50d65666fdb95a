/*
 * Guides the player through a store upgrade, the back button and the start of the next battle.
 * Each step is a handler for a static event from the menu or the store. ActivateObject shows the
 * next highlight and types its message into it. The id and AvoidTurret fields carry state between
 * handlers. Pressing Battle or Level 2 marks the post-play tutorial done in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class Tank3DPostPlayTutorial : MonoBehaviour
{
	public Transform CoinUpgrade;
	public Transform ORButton;
	public Transform CashButton;
	public Transform UpgradePanelDismissButton;
	public Transform StoreEnforcer;
	public Transform TurretEnforcer;
	public Transform EngineEnforcer;
	public Transform UpgradeEnforcer;
	public Transform BackEnforcer;
	public Transform LevelsEnforcer;
	public Transform Level2Enforcer;

	/// <summary>
	/// id is 0 after the store opens and 1 after the engine is chosen, so the engine shows the
	/// upgrade highlight only once.
	/// </summary>
	int id;
	/// <summary>
	/// Set after the first upgrade, so that the next turret press skips the re-highlight. That
	/// press then clears it again.
	/// </summary>
	bool AvoidTurret;

	/// <summary>
	/// Every handler added here is removed in OnDisable, so the static events do not keep calling a
	/// disabled tutorial.
	/// </summary>
	void OnEnable()
	{
		MainMenu.OnUpgradePressedEvent += OnStorePressed;
		NewStoreScript.OnDamageEvent += OnTurretPressed;
		NewStoreScript.OnClipSizeEvent += OnEnginePressed;
		NewStoreScript.UpgradeWithCashEvent += OnUpgradePressed;
		MainMenu.OnBackPressed += OnBackPressed;
		MainMenu.OnBackButtonRevoke += RevokeBackOption;
		MainMenu.OnPlayPressed += OnLevelsPressed;
		LevelButtonsInitializer.OnLevel2Selected += Level2Pressed;
	}
	void OnDisable()
	{
		MainMenu.OnUpgradePressedEvent -= OnStorePressed;
		NewStoreScript.OnDamageEvent -= OnTurretPressed;
		NewStoreScript.OnClipSizeEvent -= OnEnginePressed;
		NewStoreScript.UpgradeWithCashEvent -= OnUpgradePressed;
		MainMenu.OnBackPressed -= OnBackPressed;
		MainMenu.OnBackButtonRevoke -= RevokeBackOption;
		MainMenu.OnPlayPressed -= OnLevelsPressed;
		LevelButtonsInitializer.OnLevel2Selected -= Level2Pressed;
	}

	void OnStorePressed()
	{
		ORButton.gameObject.SetActive(false);
		CoinUpgrade.gameObject.SetActive(false);
		CashButton.gameObject.SetActive(false);
		StoreEnforcer.gameObject.SetActive(false);
		
		ActivateObject(TurretEnforcer, "Select Turret for upgrades", 28);

		id = 0;
	}

	void OnTurretPressed()
	{
		UpgradePanelDismissButton.gameObject.SetActive(false);

		if(!AvoidTurret)
        {
			CoinUpgrade.gameObject.SetActive(false);
			ORButton.gameObject.SetActive(false);
			
			TurretEnforcer.gameObject.SetActive(false);
			CashButton.gameObject.SetActive(true);
			EngineEnforcer.gameObject.SetActive(false);
			
			ActivateObject(UpgradeEnforcer, "Select upgrade for upgrades", 28);
		}


		AvoidTurret = false;

		GAManager.LogDesignEvent("Mission" + 3 + ":Success:Upgrades:Turret");
	}

	void OnEnginePressed()
	{
		UpgradePanelDismissButton.gameObject.SetActive(false);
		CashButton.gameObject.SetActive(true);
		ORButton.gameObject.SetActive(false);
		CoinUpgrade.gameObject.SetActive(false);

		if (id == 0)
		{
			EngineEnforcer.gameObject.SetActive(false);
			ActivateObject(UpgradeEnforcer, "Select upgrade for upgrades", 28);
		}

		id = 1;
	}
	void OnUpgradePressed()
	{
		UpgradeEnforcer.gameObject.SetActive(false);

		// Tank3DMenuTutorialManager turned back navigation off when it showed this tutorial, so
		// this block runs only for the first upgrade.
		if (!Constants.IsBackAllowed)
		{
			// Back is allowed again only here, after the first upgrade on either path.
			AvoidTurret = true;
			CashButton.gameObject.SetActive(false);
			Constants.IsBackAllowed = true;
			ActivateObject(BackEnforcer, "Hit back button to go back", 28);
		}

		GAManager.LogDesignEvent("Mission" + 3 + ":Success:Upgrades:Turret:UpgradeSuccess");
	}

	void RevokeBackOption()
	{
		Constants.IsBackAllowed = false;
	}
	/// <summary>
	/// Moves the highlight from the back button on to the Battle button.
	/// </summary>
	void OnBackPressed()
	{
		BackEnforcer.gameObject.SetActive(false);
		ActivateObject(LevelsEnforcer, "Select Battle button to continue", 28);
	}

	void OnLevelsPressed()
	{		
		LevelsEnforcer.gameObject.SetActive(false);
		Tank3DMenuTutorialManager.SetPostPlayTutorialDone(1);

		GAManager.LogDesignEvent("Mission" + 3 + ":Success:Upgrades:Turret:UpgradeSuccess:Battle");
		GAManager.LogDesignEvent("Mission" + 3 + ":Success:Upgrades:Turret:UpgradeSuccess:Battle:MissionScreen");

		LoadNextLevel();
	}

	/// <summary>
	/// For example, if Selected_Level is 3, it becomes 4. The target is then "LevelScene4", the
	/// track is saved as 4 and getLevelData gets index 3. A track of 4 fails the manager's check
	/// for 3, so the post-play tutorial is not offered again.
	/// </summary>
	void LoadNextLevel()
	{
		Constants.Selected_Level++;
		SwitchScreenScript.Target = "LevelScene" + Constants.Selected_Level;
		Tank3DMenuTutorialManager.SetTutorialLevelTrack(Constants.Selected_Level);
		LevelData data = LevelDataLoader.Instance.getLevelData(Constants.CURRENT_EPISODE, Constants.Selected_Level - 1);
		LMC.currentLevelData = data;
		Application.LoadLevel("LoadingScene");
	}

	void Level2Pressed()
	{
		Level2Enforcer.gameObject.SetActive(false);
		Tank3DMenuTutorialManager.SetPostPlayTutorialDone(1);
	}

	// Use this for initialization
	void Start()
	{
		ActivateObject(StoreEnforcer, "Lets do some upgrades!", 28);
	}

	void Update()
	{
		
	}

	/// <summary>
	/// Writes the message only into the first child TextMesh whose text is empty. If none is empty,
	/// the object is shown with no new text.
	/// </summary>
	void ActivateObject(Transform objectToActivate, string str, int width)
	{
		objectToActivate.gameObject.SetActive(true);
		
		TextMesh[] texts = objectToActivate.GetComponentsInChildren<TextMesh>();
		foreach (TextMesh text in texts)
		{
			if (text.text.Equals(string.Empty))
			{
				SetText(text, str, width);
				break;
			}
		}
	}

	void SetText(TextMesh text, string str, int width)
    {
		StartCoroutine(AnimateText(text, Constants.ResolveTextSize(str, width), 28));
    }

	/// <summary>
	/// Types str at speed characters per second. The callers here pass 28.
	/// </summary>
	IEnumerator AnimateText(TextMesh text, string str, int speed)
    {
		int length = 1;
		while (length <= str.Length)
		{
			text.text = str.Substring(0, length++);
			yield return new WaitForSeconds(1f / speed);
		}
	}
}
