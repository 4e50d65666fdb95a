using UnityEngine;

/// <summary>
/// Fades the screen out: once called, alpha goes from 0 to 1 over a second.
/// </summary>
public class CameraFade : MonoBehaviour
{
	public float alpha;
	bool fading;

	public void CallFade()
	{
		fading = true;
	}

	void Update()
	{
		if (fading)
			alpha = Mathf.Min(1f, alpha + Time.deltaTime);
	}
}
