/*
 * Singleton wrapper around the Google Mobile Ads rewarded video. Init starts the SDK, subscribes
 * the handlers to RewardBasedVideoAd events and requests the first ad. ShowRewardAD calls Init if
 * needed, then shows an ad only if one is loaded and returns whether it did, so a caller can fall
 * back to another provider. A reward sets G_Signal_Lotto.nCoinin to 2 and saves coin data, and
 * closing an ad requests the next one.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdManager
{
    /// <summary>
    /// Created on first use by Instance. The private constructor means no other instance is made
    /// outside this class.
    /// </summary>
    static AdManager me = null;

    //===================================================================================
    protected bool bTest;
    protected bool bKeyTest;
    protected RewardBasedVideoAd m_AD;

    private string mRewardAd_Key       = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    private string mTestKey       = "ca-app-pub-3940256099942544/5224354917";

    protected bool bInit;
    /// <summary>
    /// Device identifier that is added as a test device only when bTest builds the request.
    /// </summary>
    private string SEE_YOUR_LOGCAT_TO_GET_YOUR_DEVICE_ID = SystemInfo.deviceUniqueIdentifier;

    //------------------------------------------------
    private AdManager()
    {
    }

    void Start()
    {

    }

    public void Init()
    {
        if (false == bTest)
        {
            MobileAds.Initialize("ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX");
        }
        else
        {
            MobileAds.Initialize("ca-app-pub-3940256099942544~3347511713");
        }

        // The handlers below are added each time Init runs. ShowRewardAD calls Init only while
        // bInit is false.
        m_AD = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        m_AD.OnAdLoaded += this.OnAdLoaded;
        // Called when an ad request failed to load.
        m_AD.OnAdFailedToLoad += this.OnAdFailedToLoad;
        // Called when an ad is shown.
        m_AD.OnAdOpening += this.OnAdOpening;
        // Called when the ad starts to play.
        m_AD.OnAdStarted += this.OnAdStarted;
        // Called when the user should be rewarded for watching a video.
        m_AD.OnAdRewarded += this.OnAdRewarded;
        // Called when the ad is closed.
        m_AD.OnAdClosed += this.OnAdClosed;
        // Called when the ad click caused the user to leave the application.
        m_AD.OnAdLeavingApplication += this.OnAdLeavingApplication;




        // The first load is requested before bInit is set. Loading finishes later through
        // OnAdLoaded, so ShowRewardAD may find no ad ready right after Init.
        ReLoadRewardbasedAd();



        bInit = true;
    }

    public void ReLoadRewardbasedAd()
    {
        AdRequest request;

        if (false == bTest)
        {
            request = new AdRequest.Builder().Build();
        }
        else
        {
            request = new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice(this.SEE_YOUR_LOGCAT_TO_GET_YOUR_DEVICE_ID)
            .Build();
        }



        // The ad unit ID follows bKeyTest, independently of the test setup in the request.
        if (false == bKeyTest)
        {
            // Load the rewarded video ad with the request.
            RewardBasedVideoAd.Instance.LoadAd(request, mRewardAd_Key);
        }
        else
        {
            // Load the rewarded video ad with the request.
            RewardBasedVideoAd.Instance.LoadAd(request, mTestKey);
        }
    }

    public void OnAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("OnAdLoaded");
    }

    public void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("OnAdFailedToLoad : " + args.Message);
    }

    public void OnAdOpening(object sender, EventArgs args)
    {
        Debug.Log("OnAdOpening");
    }

    public void OnAdStarted(object sender, EventArgs args)
    {
        Debug.Log("OnAdStarted");
    }

    /// <summary>
    /// The SDK's reward type and amount are only logged. The bonus is a fixed 2 coins put in
    /// nCoinin, which ProcessPayment reads and clears when enabled.
    /// </summary>
    public void OnAdRewarded(object sender, Reward args)
    {
        string type     = args.Type;
        double amount   = args.Amount;
        Debug.Log("OnAdRewarded : " + amount.ToString() + " " + type);

        /// Bonus
        G_Signal_Lotto.Instance.nCoinin = 2;
        G_SaveCtr.Instance.Save_CoinData();
    }

    /// <summary>
    /// Requesting a new ad on close gives the next ShowRewardAD a chance to find one loaded.
    /// </summary>
    private void OnAdClosed(object sender, EventArgs e)
    {
        Debug.Log("OnAdClosed");

        /// Reload;
        ReLoadRewardbasedAd();
    }

    public void OnAdLeavingApplication(object sender, EventArgs args)
    {
        Debug.Log("OnAdLeavingApplication");
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }



    public bool ShowRewardAD()
    {
        if (false == bInit)
        {
            Init();
        }

        // Returns false without showing while no ad has loaded. ClickAdBT then tries Unity Ads
        // instead.
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            RewardBasedVideoAd.Instance.Show();
            return true;
        }

        return false;
    }
    //------------------------------------------------
    public static AdManager Instance
    {
        get
        {
            if (me == null)
            {
                me = new AdManager();
            }
            return me;
        }
    }

}
