using UnityEngine;

/// <summary>
/// Sits in the loading scene and loads the scene named by Target as soon as it starts.
/// </summary>
public class SwitchScreenScript : MonoBehaviour
{
	public static string Target;

	void Start()
	{
		Application.LoadLevel(Target);
	}
}
