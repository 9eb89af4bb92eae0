// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): no ad network, only the ad
// lifecycle the game reacts to. Loads finish on the next frame, and fail with OnAdFailedToLoad when
// the device is offline (Engine.Offline). Showing an ad prints it; closing is immediate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class Reward : EventArgs
    {
        public string Type = "reward";
        public double Amount = 1;
    }

    public class BannerView
    {
        internal static List<BannerView> all = new List<BannerView>();
        bool loaded, shown, destroyed;

        /// <summary>True while a loaded banner is showing and not destroyed.</summary>
        public static bool AnyShowing => all.Exists(b => b.loaded && b.shown && !b.destroyed);

        public BannerView(string adUnitId, AdSize size, AdPosition position) => all.Add(this);
        public void LoadAd(AdRequest request) => loaded = !Engine.Offline;
        public void Show() => shown = true;
        public void Destroy() => destroyed = true;
    }

    /// <summary>The load shared by both full-screen ads: done on the next frame, failed when offline.</summary>
    public abstract class FullScreenAd
    {
        protected bool loaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;

        protected void Load() => Engine.nextFrame.Add(() =>
        {
            loaded = !Engine.Offline;
            if (!loaded) OnAdFailedToLoad?.Invoke(this, EventArgs.Empty);
        });

        public bool IsLoaded() => loaded;
    }

    public class InterstitialAd : FullScreenAd
    {
        internal static List<InterstitialAd> all = new List<InterstitialAd>();
        bool destroyed;
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>How many interstitials are built and not destroyed: ads the plugin still holds.</summary>
        public static int Held => all.FindAll(a => !a.destroyed).Count;

        public InterstitialAd(string adUnitId) => all.Add(this);

        public void LoadAd(AdRequest request) => Load();

        public void Show()
        {
            loaded = false;
            Engine.Log("interstitial ad shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            destroyed = true;
        }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdCompleted;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) => Load();

        public void Show()
        {
            loaded = false;
            Engine.Log("rewarded video shown");
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdCompleted?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
