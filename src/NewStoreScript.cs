using System;
using UnityEngine;

/// <summary>
/// The store screen: its buttons tell the tutorials through static events.
/// </summary>
public class NewStoreScript : MonoBehaviour
{
	public static event Action OnDamageEvent;
	public static event Action OnClipSizeEvent;
	public static event Action UpgradeWithCashEvent;

	public void DamagePressed()
	{
		if (OnDamageEvent != null)
			OnDamageEvent();
	}

	public void ClipSizePressed()
	{
		if (OnClipSizeEvent != null)
			OnClipSizeEvent();
	}

	public void UpgradeWithCashPressed()
	{
		if (UpgradeWithCashEvent != null)
			UpgradeWithCashEvent();
	}
}
