/*
 * Singleton for Unity Ads rewarded video. The first Instance access initializes the SDK with the
 * stored game ID, and ShowRewardedAd shows the rewardedVideo placement only when it is ready,
 * otherwise doing nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class UnityAdsManager
{
    static UnityAdsManager me;

    //----------------------------------------------------------------------------------------
    protected static string strGooglePlayStoreID = "YOUR_UNITY_ADS_GAME_ID";

    //----------------------------------------------------------------------------------------
    private UnityAdsManager()
    {
        Advertisement.Initialize(strGooglePlayStoreID);

    }

    void Start()
    {

    }

    void Update()
    {

    }

    //---------------------------------------------
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished view pays. It puts 2 coins in nCoinin for ProcessPayment, the same
            // as the AdMob reward, while skipped or failed views are only logged.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                G_Signal_Lotto.Instance.nCoinin = 2;
                G_SaveCtr.Instance.Save_CoinData();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }

    }
    //---------------------------------------------
    public static UnityAdsManager Instance
    {
        get
        {
            if (me == null)
            {
                me = new UnityAdsManager();
            }
            return me;
        }
    }

}
