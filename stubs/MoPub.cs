// Stand-in for the MoPub ad service and its MoPubManager, not rebuilt: a requested ad is ready on the next frame, a shown one closes on the next frame.
using UnityEngine;

public static class MoPub
{
	public static void requestInterstitialAd(string adUnitId, string keywords)
	{
		Debug.Log("MoPub: request " + adUnitId);
		MoPubManager.Later(MoPubManager.INTERSTITIAL_STATES.IsReady);
	}

	public static void showInterstitialAd(string adUnitId)
	{
		Debug.Log("MoPub: show " + adUnitId);
		MoPubManager.Later(MoPubManager.INTERSTITIAL_STATES.NotLoaded);
	}
}

/// <summary>
/// Receives the service's answers: moves the interstitial's state when the ad arrives or closes.
/// </summary>
public class MoPubManager : MonoBehaviour
{
	public enum INTERSTITIAL_STATES
	{
		NotLoaded,
		IsLoading,
		IsReady,
		IsShowing
	}

	public static INTERSTITIAL_STATES INTERSTITIAL_AD_STATE = INTERSTITIAL_STATES.NotLoaded;

	static MoPubManager instance;
	INTERSTITIAL_STATES next;
	float answerTime = float.MaxValue;

	/// <summary>
	/// The service answers in the next frame with the given state.
	/// </summary>
	internal static void Later(INTERSTITIAL_STATES state)
	{
		if (instance == null)
			instance = new GameObject("MoPubManager").AddComponent<MoPubManager>();
		instance.next = state;
		instance.answerTime = Time.time;
	}

	void Update()
	{
		if (Time.time > answerTime)
		{
			answerTime = float.MaxValue;
			INTERSTITIAL_AD_STATE = next;
		}
	}
}
