// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api). No ad network is reached: a loaded ad
// shows at once and raises the events the SDK would, in its order.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Does nothing here, while the SDK's Initialize starts its ad service.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd me;
        public static RewardBasedVideoAd Instance { get { return me ?? (me = new RewardBasedVideoAd()); } }
        bool bLoaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Loads at once here, ignoring the request and the unit ID, and raises OnAdLoaded before
        /// returning; the SDK loads over the network, later, and can raise OnAdFailedToLoad, which
        /// this stub never does.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            bLoaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
        public bool IsLoaded() { return bLoaded; }
        public void Show()
        {
            if (!bLoaded) return;
            bLoaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "coin", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        bool bLoaded;
        public bool bDestroyed;
        // The ads shown, for the host to read.
        public static int nShown;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request)
        {
            bLoaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
        public bool IsLoaded() { return bLoaded; }
        public void Show()
        {
            if (!bLoaded || bDestroyed) return;
            bLoaded = false;
            nShown++;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
        public void Destroy() { bDestroyed = true; bLoaded = false; }
    }
}
