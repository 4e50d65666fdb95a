/*
 * Holds ad network identifiers and static helpers that load and show full-screen ads through AdMob
 * and MoPub, each gated by PreferenceManager.AdsRemoved. AdMob keeps one InterstitialAd in a
 * static field. Requesting destroys and replaces it. Showing either displays a loaded ad and
 * re-requests when it closes, or requests a new one. The MoPub path shares
 * MoPubManager.INTERSTITIAL_AD_STATE between a video unit and an interstitial unit, so only one
 * load is pending at a time. MP_RequestType remembers which unit to show, and LoadMopub picks the
 * unit from a session ad counter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdManager
{

    /// <summary>
    /// Static counter raised by LoadMopub; it starts at zero when the class is initialized.
    /// </summary>
    public static int 	AD_COUNT_SESSION = 0;
    /// <summary>
    /// AD_COUNT reads and writes AD_COUNT_SESSION directly, so the two names share one counter.
    /// </summary>
    public static int  	AD_COUNT {
        get {return AD_COUNT_SESSION;}
        set {AD_COUNT_SESSION = value;}
    }
    public const string AD_COUNT_PREFERENCE = "AD_COUNT_PREFERENCE";


    /// <summary>
    /// LoadMopub loads nothing until AD_COUNT exceeds this value; at zero, every call qualifies.
    /// </summary>
    public const int SKIP_AD_TILL = 0;


    //Tapjoy
    public const string TAPJOY_APP_SECRET_KEY = "YOUR_TAPJOY_SECRET_KEY";
    public const string TAPJOY_APP_ID = "YOUR_TAPJOY_APP_ID";
    public const string TAPJOY_RECONNECT_ID = "YOUR_TAPJOY_RECONNECT_ID";
    public static bool TAPJOY_INIT = false;


    //ChartBoost
    public const string CB_APPID = "YOUR_CHARTBOOST_APP_ID";
    public const string CB_APPSIGNATURE = "YOUR_CHARTBOOST_APP_SIGNATURE";


    //Admob
    public const string AdMob_BannerAd = "YOUR_ADMOB_BANNER_ID";
    public const string AdMob_AllInterstitial = "YOUR_ADMOB_INTERSTITIAL_ID";

    public static BannerView 		bannerView;
    public static InterstitialAd 	interstitial;
 
    //Play Haven
    public const string PH_GAMERESUME 		= "game_resume";
    public const string PH_LEVELCOMPLETE 	= "level_complete";
    public const string PH_STOREOPEN 		= "store_open"; 
    public const string PH_MAINMENU 		= "main_menu"; 
    public const string PH_INAPPOPEN 		= "iap_open"; 
     

    //Amazon
    public const int P_ANDROID = 0; 
    public const int P_AMAZON = 1; 

    /// <summary>
    /// Chooses between P_ANDROID and P_AMAZON as a compile-time constant.
    /// </summary>
    public const int PLATFORM = P_ANDROID; 
	
    //MoPub
    public const string MP_BannerAd = "YOUR_MOPUB_BANNER_ID";
    public const string MP_AllInterstitial = "YOUR_MOPUB_INTERSTITIAL_ID";
    public const string MP_VIDEO = "YOUR_MOPUB_VIDEO_ID";
    /// <summary>
    /// Set by whichever MoPub load last started, and read by ShowMopubContent to pick the unit ID
    /// to show. It keeps its default, Interstitial, until a load runs.
    /// </summary>
    private static REQUESTTYPE MP_RequestType;

    private static EventHandler<EventArgs> uh;

    //Req type
    private enum REQUESTTYPE
    {
        Interstitial,
        Video
    }



    #region ADMOB
	
	
    /// <summary>
    /// Each call destroys the previous InterstitialAd before replacing it, so only one AdMob
    /// interstitial object is held at a time. Loading finishes asynchronously, so IsLoaded can
    /// still be false right after this returns.
    /// </summary>
    public static void RequestAdMobInterstitial()
    {
        if (PreferenceManager.AdsRemoved) {
            return;
        }

        if (interstitial != null) {
            interstitial.Destroy ();
        }
        interstitial = new InterstitialAd (AdMob_AllInterstitial);
        AdRequest request =
            new AdRequest.Builder()
            .Build();

        // Load the interstitial with the request.
        interstitial.LoadAd(request);

        Debug.Log ("RequestAdMobInterstitial");

    }

    /// <summary>
    /// When the ad has not finished loading, nothing is shown and a new request is made instead, so
    /// an early call only prepares for a later one.
    /// </summary>
    public static void ShowAdmobInterstitial()
    {
        if (PreferenceManager.AdsRemoved) {
            return;
        }

        if (interstitial.IsLoaded ()) {


            // Closing the ad requests a replacement, which destroys this object and stores a new
            // InterstitialAd, so the next show call finds a fresh ad loading.
            interstitial.AdClosed += delegate(object sender, EventArgs e) { RequestAdMobInterstitial (); };

            interstitial.Show (); 
            Debug.Log ("ShowAdmonInterstitial");

        } else {
            RequestAdMobInterstitial ();
        }


    }


    /// <summary>
    /// This handler and the ones below it only write a log line; none of them changes the
    /// interstitial or banner fields.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        Debug.Log ("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log ("HandleFailedToReceiveAd event received with message: "
        + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        Debug.Log ("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        Debug.Log ("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        Debug.Log ("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        Debug.Log ("HandleAdLeftApplication event received");
    }



    //interstitial
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log ("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log ("HandleInterstitialFailedToLoad event received with message: "
        + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        Debug.Log ("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        Debug.Log ("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Debug.Log ("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        Debug.Log ("HandleInterstitialLeftApplication event received");
    }

    #endregion


    #region UPSIGHT

    /// <summary>
    /// Looks up the tagged object on every access rather than caching it. If no object carries the
    /// "UpsightManager" tag, the lookup returns null and the GetComponent call throws.
    /// </summary>
    public static UpsightAdmanager upSightAdmanager {
        get { return GameObject.FindGameObjectWithTag ("UpsightManager").GetComponent<UpsightAdmanager> (); }
    }

    //Play Haven
    public static void ShowPHContent (string tag)
    {

        if (PreferenceManager.AdsRemoved) {
            return;
        }
    }



    #endregion


    #region MOPUB

    //MoPub
    public static void LoadMopubInterstitial ()
    {
        Debug.Log ("AD_LOG: ADManager.LoadMopubInterstitial");
		
        if (PreferenceManager.AdsRemoved == false) {
            // A request is sent only when the shared state is neither IsReady nor IsLoading, so a
            // call made while an ad is pending or unshown is only logged. The state is set to
            // IsLoading right after the request.
            if (MoPubManager.INTERSTITIAL_AD_STATE != MoPubManager.INTERSTITIAL_STATES.IsReady
			&& MoPubManager.INTERSTITIAL_AD_STATE != MoPubManager.INTERSTITIAL_STATES.IsLoading) {
                Debug.Log ("AD_LOG: Loading Interstitial. Ad State: " + MoPubManager.INTERSTITIAL_AD_STATE);
                MoPub.requestInterstitialAd (MP_AllInterstitial, string.Empty);
                MP_RequestType = REQUESTTYPE.Interstitial;
                MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.IsLoading;

            } else {
                Debug.Log ("AD_LOG: Interstitial is already laoded. Ad State: " + MoPubManager.INTERSTITIAL_AD_STATE);
            }
        }
		
    }

    /// <summary>
    /// Uses the same gate on the same shared state as LoadMopubInterstitial, but requests the video
    /// unit through the interstitial API. If an interstitial is already pending or ready, no video
    /// is requested.
    /// </summary>
    public static void LoadMopubVideo ()
    {
        Debug.Log ("AD_LOG: ADManager.LoadMopubVideo");
		
        if (PreferenceManager.AdsRemoved == false) {
            if (MoPubManager.INTERSTITIAL_AD_STATE != MoPubManager.INTERSTITIAL_STATES.IsReady
			&& MoPubManager.INTERSTITIAL_AD_STATE != MoPubManager.INTERSTITIAL_STATES.IsLoading) {
                Debug.Log ("AD_LOG: Loading Interstitial. Ad State: " + MoPubManager.INTERSTITIAL_AD_STATE);
                MoPub.requestInterstitialAd (MP_VIDEO, string.Empty);
                MP_RequestType = REQUESTTYPE.Video;
                MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.IsLoading;

            } else {
                Debug.Log ("AD_LOG: Interstitial is already laoded. Ad State: " + MoPubManager.INTERSTITIAL_AD_STATE);
            }
        }
		
    }

    public static void ShowMopubContent ()
    {
        Debug.Log ("AD_LOG: ADManager.ShowMopubContent");

        if (PreferenceManager.AdsRemoved == false) {
            //mopub full ad show
			
            Debug.Log ("AD_LOG: Mopub full show");
			
            // Shows only from IsReady, then marks the state IsShowing, so neither load method
            // starts a new request until the state changes again.
            if (MoPubManager.INTERSTITIAL_AD_STATE == MoPubManager.INTERSTITIAL_STATES.IsReady) {

                // Picks the unit ID matching the last started load, since both units share one
                // ready state.
                if (MP_RequestType == REQUESTTYPE.Video) {
                    MoPub.showInterstitialAd (MP_VIDEO);
                } else {
                    MoPub.showInterstitialAd (MP_AllInterstitial);
                }

                MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.IsShowing;
            } else {
                Debug.Log ("AD_LOG: Ad is not ready. Ad State: " + MoPubManager.INTERSTITIAL_AD_STATE);
            }
        }

    }

    public static void ShowMopub ()
    {
        Debug.Log ("AD_LOG: ADManager.ShowMopub");
        ShowMopubContent (); 
    }

    /// <summary>
    /// The counter rises on every call, even when ads are removed or a load is already pending, so
    /// the video/interstitial pattern follows calls, not completed ads.
    /// </summary>
    public static void LoadMopub ()
    {
        Debug.Log ("AD_LOG: ADManager.LoadMopub");
        AD_COUNT = AD_COUNT + 1;
		
        if (AD_COUNT > AdManager.SKIP_AD_TILL) {
            // Counts 1, 3, 6, 9, ... take the video unit; counts 2, 4, 5, 7, 8, ... take the
            // interstitial.
            if (AD_COUNT == 1 || AD_COUNT % 3 == 0) {
                Debug.Log ("AD_LOG: ADManager.LoadMopub -> LoadMopubVideo");
                LoadMopubVideo ();
 
            } else {
                Debug.Log ("AD_LOG: ADManager.LoadMopub -> LoadMopubInterstitial");
                LoadMopubInterstitial ();
            }
		

        }
    }

    #endregion
}
