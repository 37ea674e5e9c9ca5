using UnityEngine;

public class ClickAdBT : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseUp()
    {
        // Unity Ads is the other provider, for when no AdMob ad is loaded.
        if (false == AdManager.Instance.ShowRewardAD())
        {
            // UnityAdsManager shows nothing when it has no ad ready either.
            UnityAdsManager.Instance.ShowRewardedAd();
        }
    }

}
