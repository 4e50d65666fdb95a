using System;
using UnityEngine;

/// <summary>
/// The menu screen: each button calls one handler here, which tells the tutorials through a static
/// event.
/// </summary>
public class MainMenu : MonoBehaviour
{
	public static event Action OnPlayPressed;
	public static event Action OnLevel1Pressed;
	public static event Action OnUpgradePressedEvent;
	public static event Action OnBackPressed;
	public static event Action OnBackButtonRevoke;

	/// <summary>
	/// The upgrade tutorial may run unless something turns this off.
	/// </summary>
	public static bool IsTutorialAllowed = true;

	public void PlayPressed()
	{
		if (OnPlayPressed != null)
			OnPlayPressed();
	}

	public void Level1Pressed()
	{
		if (OnLevel1Pressed != null)
			OnLevel1Pressed();
	}

	public void UpgradePressed()
	{
		if (OnUpgradePressedEvent != null)
			OnUpgradePressedEvent();
	}

	/// <summary>
	/// Does nothing while a tutorial forbids Back (Constants.IsBackAllowed false).
	/// </summary>
	public void BackPressed()
	{
		if (Constants.IsBackAllowed && OnBackPressed != null)
			OnBackPressed();
	}

	public void RevokeBackButton()
	{
		if (OnBackButtonRevoke != null)
			OnBackButtonRevoke();
	}
}
