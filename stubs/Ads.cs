// Stand-in for the mobile ad SDK (GoogleMobileAds.Api: MobileAds, InterstitialAd, AdRequest and the
// load events): a plain replacement so the game's scripts run; not the vendor's code.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Loads at once: IsLoaded becomes true, unless failingLoads is above zero, when that load fails
    /// (one less to fail) and OnAdFailedToLoad is raised instead. Show closes the ad at once (OnAdClosed).
    /// </summary>
    public class InterstitialAd
    {
        /// <summary>How many of the next LoadAd calls fail.</summary>
        public static int failingLoads;
        /// <summary>How many times LoadAd was called.</summary>
        public static int loadRequests;

        private bool _loaded;
        private bool _destroyed;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        internal static void ResetStandIn()
        {
            failingLoads = 0;
            loadRequests = 0;
        }

        public void LoadAd(AdRequest request)
        {
            if (_destroyed)
            {
                return;
            }
            loadRequests++;
            if (failingLoads > 0)
            {
                failingLoads--;
                _loaded = false;
                UnityEngine.Engine.Print("Ad failed to load");
                if (OnAdFailedToLoad != null)
                {
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
                }
                return;
            }
            _loaded = true;
            UnityEngine.Engine.Print("Ad loaded");
        }

        public bool IsLoaded()
        {
            return _loaded && !_destroyed;
        }

        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            _loaded = false;
            UnityEngine.Engine.Print("Ad shown");
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            _destroyed = true;
            _loaded = false;
        }
    }
}
