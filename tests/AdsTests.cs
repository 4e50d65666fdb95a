/*
 * Checks how AdManager requests and shows AdMob and MoPub ads by comparing, in order, the ad lines
 * the scene host logs for each service. The constructor resets the ad counter and the MoPub
 * interstitial state, so every test starts with nothing loaded. Host.Frame between calls gives a
 * requested ad the chance to arrive before it is shown. Ads picks the AdMob and MoPub lines out of
 * the log, and Shown turns a request line into the matching show line.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : SceneTest
{
    /// <summary>
    /// The expected log line for a MoPub video request; Shown derives the show line from it.
    /// </summary>
    const string Video = "MoPub: request " + AdManager.MP_VIDEO;
    const string Interstitial = "MoPub: request " + AdManager.MP_AllInterstitial;

    public AdsTests()
    {
        // AD_COUNT and the MoPub state are static, so without this reset they would carry over
        // from whichever test ran before.
        AdManager.AD_COUNT = 0;
        MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.NotLoaded;
    }

    // What the ad services' stand-ins were asked to request and show.
    static string[] Ads()
    {
        return Host.Log.Where(line => line.StartsWith("AdMob: ") || line.StartsWith("MoPub: ")).ToArray();
    }

    static string Shown(string request)
    {
        // For example, "MoPub: request X" becomes "MoPub: show X".
        return request.Replace("request", "show");
    }

    [Fact]
    public void AdMobInterstitialShowsOnceArrivedAndIsRequestedAgainAfterClosing()
    {
        const string request = "AdMob: request " + AdManager.AdMob_AllInterstitial;
        // Request and show come before any frame has passed, so nothing has arrived yet; the test
        // expects the show call to send a second request instead of showing.
        AdManager.RequestAdMobInterstitial();
        AdManager.ShowAdmobInterstitial();
        Assert.Equal(new[] { request, request }, Ads());

        // After one frame the ad has arrived, so the show is logged and then a fresh request
        // follows, as expected once the ad is closed.
        Host.Frame();
        AdManager.ShowAdmobInterstitial();
        Assert.Equal(new[] { request, request, Shown(request), request }, Ads());
    }

    [Fact]
    public void MoPubShowsTheKindThatWasLoaded()
    {
        // The first load asks for a video and the next one for an interstitial; each show names
        // the kind that was loaded.
        AdManager.LoadMopub();
        Host.Frame();
        AdManager.ShowMopub();
        Host.Frame();
        AdManager.LoadMopub();
        Host.Frame();
        AdManager.ShowMopub();
        Assert.Equal(new[] { Video, Shown(Video), Interstitial, Shown(Interstitial) }, Ads());
    }

    [Fact]
    public void PoolingCallsReturnTheObjectAndPlayItsEffectAndSound()
    {
        GameObject effect = new GameObject("effect");
        ParticleSystem particles = effect.AddComponent<ParticleSystem>();
        AudioSource sound = effect.AddComponent<AudioSource>();

        effect.PlayEffect(12);
        effect.PlaySound();
        Assert.True(particles.isPlaying);
        Assert.Equal(12, particles.particleCount);
        Assert.True(sound.isPlaying);

        effect.DestroyAPS();
        Host.Frame();
        Assert.True(effect != null && !effect.activeSelf);
    }

    [Fact]
    public void MoPubRotatesKindsRequestsOnlyWhenIdleAndAdsRemovedStopsAll()
    {
        // LoadMopub's first seven calls, each after the previous ad was shown and closed.
        for (int i = 0; i < 7; i++)
        {
            AdManager.LoadMopub();
            Host.Frame();
            AdManager.ShowMopub();
            Host.Frame();
        }
        // The kinds requested over the first seven loads are V, I, V, I, I, V, I. Only request
        // lines are compared, because each show line mirrors its request.
        Assert.Equal(new[] { Video, Interstitial, Video, Interstitial, Interstitial, Video, Interstitial },
            Ads().Where(line => line.Contains("request")).ToArray());

        // The gate: no request while one is loading or ready, no show before it is ready.
        Host.Log.Clear();
        // The video request goes out. The interstitial load is refused because a request is
        // pending, and the show adds nothing because no ad is ready yet.
        AdManager.LoadMopubVideo();
        AdManager.LoadMopubInterstitial();
        AdManager.ShowMopubContent();
        Host.Frame();
        // After the frame the video is ready: another load is refused, and the show logs the
        // video.
        AdManager.LoadMopubInterstitial();
        AdManager.ShowMopubContent();
        Assert.Equal(new[] { Video, Shown(Video) }, Ads());

        // Ads removed: an idle MoPub, a ready MoPub ad and an arrived AdMob ad give nothing.
        Host.Frame();
        AdManager.RequestAdMobInterstitial();
        Host.Frame();
        Host.Log.Clear();
        // The ads-removed preference is set after an AdMob ad has arrived, so the assertion checks
        // that nothing further is requested or shown.
        PlayerPrefs.SetInt(PreferenceManager.ADS_REMOVED, 1);
        AdManager.LoadMopub();
        AdManager.RequestAdMobInterstitial();
        AdManager.ShowAdmobInterstitial();
        // Forcing MoPub straight into the ready state isolates the ads-removed check from the
        // loading gate.
        MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.IsReady;
        AdManager.ShowMopub();
        Assert.Empty(Ads());
    }
}
