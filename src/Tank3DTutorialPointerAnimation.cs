/*
 * On Start, begins a looping ping-pong LeanTween with 0.5 s per half-cycle. It scales to
 * ScaleFactor, or else moves by TranslationVector. Scaling wins when both flags are set.
 */
using UnityEngine;

public class Tank3DTutorialPointerAnimation : MonoBehaviour
{
	public bool IsScaleAnimation;
	public bool IsTranslationAnimation;
	public Vector3 TranslationVector;
	public float ScaleFactor;

	void Start()
	{
		if (IsScaleAnimation)
		{
			LeanTween.scale(gameObject, Vector2.one * ScaleFactor, 0.5f).setLoopPingPong();
		}
		else if (IsTranslationAnimation)
		{
			LeanTween.moveLocal(gameObject, transform.localPosition + TranslationVector, 0.5f).setLoopPingPong();
		}
	}

	// Update is called once per frame
	void Update()
	{
	}
}
