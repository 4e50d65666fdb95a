using System;
using UnityEngine;

/// <summary>
/// The level buttons: the level-2 button tells the tutorials through a static event.
/// </summary>
public class LevelButtonsInitializer : MonoBehaviour
{
	public static event Action OnLevel2Selected;

	public void Level2Pressed()
	{
		if (OnLevel2Selected != null)
			OnLevel2Selected();
	}
}
