/*
 * Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service that can't run here.
 * A load answers in the next frame (failed for an empty unit id); Show prints what it shows and
 * raises opening, (for a video: started, rewarded) and closed in the next frame; a shown ad is no
 * longer loaded. Hide and Destroy print what they hide or destroy.
 */
using System;
using System.Threading.Tasks;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { Console.WriteLine("Ads initialized: " + appId); }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>What every ad format shares: its unit, its load state and its events.</summary>
    public abstract class Ad
    {
        protected string m_unitId;
        protected bool m_loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected void Load(string unitId)
        {
            m_unitId = unitId;
            Task.Factory.StartNew(() =>
            {
                m_loaded = !string.IsNullOrEmpty(unitId);
                if (m_loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
                else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
            });
        }

        public bool IsLoaded() { return m_loaded; }

        protected void Display(string what, Action whileOpen = null)
        {
            Console.WriteLine("Ad shown: " + what + " " + m_unitId);
            m_loaded = false;
            Task.Factory.StartNew(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                whileOpen?.Invoke();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { m_unitId = adUnitId; }
        public void LoadAd(AdRequest request) { Load(m_unitId); Console.WriteLine("Ad shown: banner " + m_unitId); }
        public void Hide() { Console.WriteLine("Ad hidden: banner " + m_unitId); }
        public void Destroy() { m_loaded = false; Console.WriteLine("Ad destroyed: banner " + m_unitId); }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { m_unitId = adUnitId; }
        public void LoadAd(AdRequest request) { Load(m_unitId); }
        public void Show() { Display("interstitial"); }
        public void Destroy() { m_loaded = false; Console.WriteLine("Ad destroyed: interstitial " + m_unitId); }
    }

    public class RewardBasedVideoAd : Ad
    {
        internal static RewardBasedVideoAd s_instance;
        public static RewardBasedVideoAd Instance { get { return s_instance ?? (s_instance = new RewardBasedVideoAd()); } }

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { Load(adUnitId); }
        public void Show()
        {
            Display("rewarded video", () =>
            {
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                OnAdRewarded?.Invoke(this, new Reward { Type = "coin", Amount = 5 });
            });
        }
    }
}
