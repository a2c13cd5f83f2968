/*
 * Shows AdMob interstitial ads at scene changes and level resets, keeping one persistent instance
 * alive across scene loads. Game and menu events start a short coroutine delay, after which the
 * current interstitial is shown only if it has loaded, there is no ad-free purchase, the device is
 * not Android TV and at least five seconds have passed since the last ad. A new interstitial is
 * requested after each close, and failed loads are retried a limited number of times per scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class GlobalAdManager : MonoBehaviour
{
  private const string unityAdsGameId = "UNITY_ADS_GAME_ID";
  private const string unityAdsVideoAdPlacementId = "video";
  private const string adMobAppId = "ADMOB_APP_ID";
  private const string adMobAdUnitId = "ADMOB_AD_UNIT_ID";

  private const string adMobInterstitialTestAdUnitId = "ca-app-pub-3940256099942544/1033173712";
  private const string adMobRewardedVideoTestAdUnitId = "ca-app-pub-3940256099942544/5224354917";

  private const float adShowingTimeOffset = 0.1f;
  private const float minAdShowingInterval = 5.0f;
  private const int adMobMaxRequestPerLevel = 2;
  private const int bossLevelAdShowThreshold = 2;

  private WaitForSeconds _adShowingWaiting;
  private float _lastAdShowingTime;

  private InterstitialAd _adMobInterstitial;
  /// <summary>
  /// Failed-load retries made since the last scene load; SceneLoaded sets it back to 0 and
  /// adMobMaxRequestPerLevel caps it.
  /// </summary>
  private int _currentAdmobRequestCount;

  private bool isShowingAdPossible
  {
    get
    {
      return !IAPManager.hasAdFreeModeUnlocked &&
        !UnitySingleton<AndroidTvDetectionManager>.Instance.isAndroidTv &&
        Time.time - _lastAdShowingTime >= minAdShowingInterval;
    }
  }

  private bool isPlayingBossLevel
  {
    get
    {
      return SceneManager.GetActiveScene().name.Contains("Boss");
    }
  }

  /// <summary>
  /// -1 while outside boss scenes; each boss scene load adds one, so the first boss load gives 0,
  /// and ResetLevelHandler compares it with bossLevelAdShowThreshold.
  /// </summary>
  private int _bossLevelPlayingCount = -1;

  private void Awake()
  {
    // The result includes this object, so a copy placed in a later scene sees the persistent one
    // as well and destroys itself; return skips the setup because Destroy only takes effect at the
    // end of the frame.
    GlobalAdManager[] _globalAdManagers = FindObjectsOfType<GlobalAdManager>();

    if (_globalAdManagers.Length > 1)
    {
      Destroy(gameObject);
      return;
    }

    // DontDestroyOnLoad keeps only root objects, so the object is detached first.
    transform.SetParent(null);
    DontDestroyOnLoad(gameObject);

    _adShowingWaiting = new WaitForSeconds(adShowingTimeOffset);
    // Starting below zero lets the first ad pass the interval check at once: at Time.time 0, 0 -
    // (-6) = 6, which is at least minAdShowingInterval 5.
    _lastAdShowingTime = -6.0f;
  }

  private void OnEnable()
  {
    SceneManager.sceneLoaded += SceneLoaded;

    IAPManager.UnlockedAdFreeMode += UnlockedAdFreeMode;

    MainMenuManager.OnQuitGame += QuitGameHandler;
    GameManager.OnResettingLevel += ResetLevelHandler;
    GameManager.OnLoadMainMenu += ShowDefaultAdHandler;
    GameManager.OnLoadNextLevel += ShowDefaultAdHandler;
  }

  private void OnDisable()
  {
    SceneManager.sceneLoaded -= SceneLoaded;

    IAPManager.UnlockedAdFreeMode -= UnlockedAdFreeMode;

    MainMenuManager.OnQuitGame -= QuitGameHandler;
    GameManager.OnResettingLevel -= ResetLevelHandler;
    GameManager.OnLoadMainMenu -= ShowDefaultAdHandler;
    GameManager.OnLoadNextLevel -= ShowDefaultAdHandler;
  }

  private void Start()
  {
    // Destroy self if running in Android TV
    if (UnitySingleton<AndroidTvDetectionManager>.Instance.isAndroidTv)
    {
      Destroy(gameObject);
      return;
    }

    if (IAPManager.hasAdFreeModeUnlocked)
    {
      UnlockedAdFreeMode();
      return;
    }

    MobileAds.Initialize(adMobAppId);

    RequestAdMobInterstitial();
  }

  private void RequestAdMobInterstitial()
  {
    if (_adMobInterstitial != null)
    {
      _adMobInterstitial.Destroy();
    }
    _adMobInterstitial = new InterstitialAd(adMobAdUnitId);
    _adMobInterstitial.OnAdFailedToLoad += AdMobAdFailedToLoad;
    _adMobInterstitial.OnAdClosed += AdMobAdClosed;

    AdRequest request = new AdRequest.Builder().Build();
    _adMobInterstitial.LoadAd(request);
  }

  private IEnumerator WaitAndShowDefaultAd()
  {
    yield return _adShowingWaiting;

    ShowDefaultAd();
  }

  private void ShowDefaultAd()
  {
    IAdRequester adRequester = GetCurrentAdRequester();

    if (adRequester != null)
    {
      ShowAd(adRequester);
    }
  }

  private void ShowAd(IAdRequester adRequester)
  {
    if (isShowingAdPossible && adRequester.isAdReady)
    {
      _lastAdShowingTime = Time.time;
      adRequester.ShowAd();
    }
  }

  private IAdRequester GetCurrentAdRequester()
  {
    AdMobRequester adMobRequester = new AdMobRequester(_adMobInterstitial);

    // Returns null while the interstitial has not loaded, so ShowDefaultAd then does nothing.
    return adMobRequester.isAdReady ? adMobRequester : null;
  }

  private void SceneLoaded(Scene scene, LoadSceneMode mode)
  {
    _currentAdmobRequestCount = 0;

    if (isPlayingBossLevel)
    {
      _bossLevelPlayingCount++;
    }
    else
    {
      _bossLevelPlayingCount = -1;
    }
  }

  private void UnlockedAdFreeMode()
  {
    StopAllCoroutines();
    Destroy(gameObject);
  }

  private void ShowDefaultAdHandler()
  {
    StartCoroutine(WaitAndShowDefaultAd());
  }

  private void QuitGameHandler()
  {
  }

  private void ResetLevelHandler()
  {
    // Outside boss scenes every reset tries to show an ad; in a boss scene only once the counter
    // reaches 2, e.g. on the third boss scene load in a row (values 0, 1, 2). Trying to show puts
    // the counter back to 0.
    if (!isPlayingBossLevel || (isPlayingBossLevel && _bossLevelPlayingCount >= bossLevelAdShowThreshold))
    {
      _bossLevelPlayingCount = 0;
      StartCoroutine(WaitAndShowDefaultAd());
    }
  }

  private void AdMobAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
  {
    // The count restarts at 0 each scene, so after the first failure two more requests are made
    // (count 1, then 2) and a third failure stops retrying until the next scene load.
    if (_currentAdmobRequestCount < adMobMaxRequestPerLevel)
    {
      _currentAdmobRequestCount++;
      RequestAdMobInterstitial();
    }
  }

  private void AdMobAdClosed(object sender, System.EventArgs args)
  {
    RequestAdMobInterstitial();
  }

  #region classes
  private interface IAdRequester
  {
    bool isAdReady
    {
      get;
    }

    void ShowAd();
  }

  private class AdMobRequester : IAdRequester
  {
    public InterstitialAd interstitialAd;
    public AdMobRequester(InterstitialAd interstitialAd)
    {
      this.interstitialAd = interstitialAd;
    }

    public bool isAdReady
    {
      get
      {
        return interstitialAd.IsLoaded();
      }
    }

    public void ShowAd()
    {
      interstitialAd.Show();
    }
  }
  #endregion
}
