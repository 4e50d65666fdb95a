using UnityEngine;

/// <summary>
/// Scene events of the battle tutorial: shows the zoom step's dummy target once Tank1 is down.
/// </summary>
public class tempEvent : MonoBehaviour
{
	// The dummy target of the zoom step, set in the scene.
	public GameObject ZoomDummy;

	public void TutorialZoomDummy()
	{
		ZoomDummy.SetActive(true);
	}
}
