// Stand-in for AdMob (GoogleMobileAds.Api). Not the real service: no ad is fetched or shown.
// Events are raised synchronously from the call. A load makes the ad ready; Show plays it through
// and records the unit id in MobileAds.Shown; the ad is then spent until the next load.
using System;
using System.Collections.Generic;
#pragma warning disable CS0067 // OnAdLeavingApplication, OnAdFailedToLoad: a stand-in ad neither leaves the app nor fails

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static string AppId { get; private set; }
        /// <summary>Unit ids of the ads shown, in order.</summary>
        public static readonly List<string> Shown = new List<string>();

        public static void Initialize(string appId) => AppId = appId;
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        string loadedUnit;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loadedUnit = adUnitId;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loadedUnit != null;

        public void Show()
        {
            if (loadedUnit == null) return;
            MobileAds.Shown.Add(loadedUnit);
            loadedUnit = null;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "Reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;
        readonly string unitId;
        bool loaded;

        public InterstitialAd(string adUnitId) => unitId = adUnitId;

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            MobileAds.Shown.Add(unitId);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
