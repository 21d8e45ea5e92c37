/*
 * Connects the game to the ADHelper ad layer and receives its callbacks through ADInterface. Start
 * hides review-only objects, subscribes to level and game events, waits one frame and initializes
 * the SDK; OnSdkInitialized then caches an interstitial and a rewarded ad. ShowVideo records which
 * reward is pending, and the rewarded callbacks route to VideoWatchedWithSuccess or
 * VideoWatchingFailed, which apply or cancel that reward, restore audio volume and clear the
 * pending state. Interstitial and rewarded callbacks request a fresh ad after display ends or
 * fails.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class PluginsBinding : MonoBehaviour, ADInterface {
  private static PluginsBinding instance;

  public Action OnRequestToShowInterstitialAd;
  public Action OnClickedBackInterstitialAd;

  public enum BonusType { 
    none      = -1,
    continueGame  = 0,
    addCoins      = 1,
    doubleCoins   = 2
  };
  BonusType bonusType = BonusType.none;

  /// <summary>
  /// Indexed by the BonusType value when ShowVideo logs.
  /// </summary>
  string[] videoVariants = new string[] { "GAME", "GAME", "GAME" };

  public GameObject editorEndGameAdTest;

  public Text[] priceTexts;
  public Text[] priceTexts2;
  public Text[] priceTexts3;

  /// <summary>
  /// Set while a rewarded video is pending; cleared by the success, failure and
  /// FixPMBugWithVideoEvents paths.
  /// </summary>
  bool waitForVideoOrOfferWallResponse = false;

  public enum ProductName { noAds };

  bool inappsInitialized;

  public GameObject[] noAdsObjectsToDisableAfterRemovingAds;

  public GameObject[] objectToDisableInReview;

  public Text restorePurchaseButtonTxt;

  public bool safeRateMePopup;

  int _showDebugLog = -1;

  /// <summary>
  /// Get the PluginsBinding instance
  /// </summary>
  public static PluginsBinding Instance {
    get {
      if (!instance) {
        instance = FindObjectOfType(typeof(PluginsBinding)) as PluginsBinding;
        if (!instance) {
          Debug.LogError("[GalmeLor] PluginsBinding not found!");
        }
      }
      return instance;
    }
  }

  /// <summary>
  /// Caches Debug.isDebugBuild in a tri-state int: -1 means not yet read, 1 means on and 0 means
  /// off.
  /// </summary>
  public bool showDebugLog {
    get {
      if (_showDebugLog == -1) {
        if (Debug.isDebugBuild) {
          _showDebugLog = 1;
        } else {
          _showDebugLog = 0;
        }
      }

      return _showDebugLog == 1;
    }
  }

  void ForceCacheVideoAdsAllVariants() {

  }

  void EnableNoAds() {
    for (int i = 0; i < noAdsObjectsToDisableAfterRemovingAds.Length; i++) {
      GuiRectAnim anim = noAdsObjectsToDisableAfterRemovingAds[i].GetComponent<GuiRectAnim>();
      if (anim != null) {
        anim.disableObjectOnHide = false;
      }
      noAdsObjectsToDisableAfterRemovingAds[i].SetActive(false);
    }      
  }

  void Awake() {
    // EnableNoAds runs unconditionally here, so the no-ads objects start hidden.
    EnableNoAds();
    editorEndGameAdTest.SetActive(false);
  }

  //Uses this for initialization
  IEnumerator Start() {
    for (int i = 0; i < objectToDisableInReview.Length; i++) {
      objectToDisableInReview[i].SetActive(false);
    }

    LevelManager.Instance.OnLevelLoadStarts += HandleLevelLoadingStart;
    GameManager.Instance.OnGameWin += HandleGameEnd;
    GameManager.Instance.OnGameOver += HandleGameEnd;
    GameManager.Instance.OnGameContinue += HandleLevelResume;

    // Waiting one frame means the SDK is initialized only after other objects have run their own
    // Start this frame.
    yield return null;

    InitializeInapps();
  }

  void HandleLevelLoadingStart() {
  }

  void HandleLevelResume() {
  }

  bool appStartsAdsCached = false;
  public void CacheAdsOnAppStarts() {
    // The guard makes this a one-time call per instance.
    if (!appStartsAdsCached) {
      appStartsAdsCached = true;
      StartCoroutine(CacheAdsOnAppStartsCor()); 
    }
  }

  void VideoWatchedWithSuccess() {
    VideoWatchedWithSuccess(0);
  }

  /// <summary>
  /// Dispatches the reward for the pending bonusType, and the doubleCoins reward also sets
  /// skipOneInterstitialAd. AudioListener.volume goes back to 1 on every outcome.
  /// </summary>
  void VideoWatchedWithSuccess(int val) { 
    if (Instance.showDebugLog) {
      Debug.Log("[GalmeLor] VideoWatchedWithSuccess ::: bonusType = " + bonusType);
    }

    AudioListener.volume = 1f;

    switch (bonusType) {
      case BonusType.continueGame:
              ContinueGameController.Instance.VideoAdWatchedSuccesfull();
              break;

      case BonusType.addCoins:
              ShopManager.Instance.AddCoinsForVideo();
              break;

      case BonusType.doubleCoins:
              ResultScreenController.Instance.DoubleCoinsSuccess();
              skipOneInterstitialAd = true;
              break;

    }

    ForceCacheVideoAdsAllVariants();

    // The reset after dispatch means a later stray success callback falls through the switch and
    // grants nothing.
    bonusType = BonusType.none;

    waitForVideoOrOfferWallResponse = false;
  }

  /// <summary>
  /// Undoes the pending video: it hides the waiting screen, restores volume and notifies the
  /// continue or shop flow; a failed doubleCoins request has no case here.
  /// </summary>
  void VideoWatchingFailed() {
    Debug.LogError("VideoWatchingFailed");
    if (Instance.showDebugLog) {
      Debug.Log("[GalmeLor] VideoWatchingFailed " + bonusType);
    }

    HideWaitingScreen();

    AudioListener.volume = 1f;

    switch (bonusType) {
      case BonusType.continueGame:
               ContinueGameController.Instance.VideoAdFailedOrCancel();
               break;

      case BonusType.addCoins:
               ShopManager.Instance.VideoAdFailedOrCancel();
               break;
    }

    bonusType = BonusType.none;

    ForceCacheVideoAdsAllVariants();

    waitForVideoOrOfferWallResponse = false;
  }

  public void UpdatePricesForEmpty() {
    if (priceTexts.Length > 0 && priceTexts[0].text == String.Empty) {
    }
  }

  /// <summary>
  /// Shows the banner and returns if banner was loaded / showed
  /// </summary>
  /// <returns></returns>
  public bool ShowBanner() {
    Debug.Log("显示banner..........");
    return ADHelper.ShowBanner();
  }

  public void HideBanner() {
    Debug.Log("关闭banner..........");
    ADHelper.HideBanner();
  }

  public bool ShowInterstitialAd(string id) {
    Debug.Log("显示插屏...........");
    return ADHelper.ShowInterstitial(id);
  }

  /// <summary>
  /// The bonus argument doesn't affect the result; only ADHelper.HasRewardedVideo is asked.
  /// </summary>
  public bool IsVideoAvailable(BonusType bonus) {
    return ADHelper.HasRewardedVideo();
  }

  /// <summary>
  /// Records the bonus before showing so the later callback knows which reward to apply; the return
  /// value is ADHelper.ShowRewardedVideo's.
  /// </summary>
  public bool ShowVideo(BonusType bonus) {
    if (Instance.showDebugLog) {
      Debug.Log("[GalmeLor] ShowVideo ::: bonus = " + bonus + ", variant = " + videoVariants[(int)bonus]);
    }
    bonusType = bonus;
    waitForVideoOrOfferWallResponse = true;
    Debug.Log("显示视频...........");
    return ADHelper.ShowRewardedVideo("");
  }
  
  public void FixPMBugWithVideoEvents() {
    // Acts only while a video response is still awaited; it hides the waiting screen and restores
    // volume but leaves bonusType as it is.
    if (waitForVideoOrOfferWallResponse) {
      HideWaitingScreen();
      if (Instance.showDebugLog) {
        Debug.Log("[GalmeLor] FixPMBugWithVideoEvents");
      }

      AudioListener.volume = 1f;

      waitForVideoOrOfferWallResponse = false;
    }
  }

  public void RegisterPush() {
  }

  public void SetLocalNotification(float timeFromNowInSeconds, string message, bool clearPrevious = true) {

  }

  public void ClearLocalNotification() {

  }

  public void HandleGameEnd() {

  }

  public void CacheInterstitialAd() {
    
  }

  public void BuyProduct(ProductName product) {

 }

  public void RestoreInapps() {
 }

  public void GameCenterLogIn() {

  }

  public void GameCenterLogOut() {

  }

  public void OpenRateMe() {
	
  }

  IEnumerator CacheAdsOnAppStartsCor() {
    CacheInterstitialAd();
    yield return new WaitForSecondsRealtime(0.5f);
  }

  void InitializeInapps() {
    // inappsInitialized is set from OnSdkInitialized's success flag, so after a failed init a
    // later call tries again.
    if (inappsInitialized) {
      return;
    }
    Debug.Log("sdk InitializeInapps..............");
    ADHelper.Init(this);
  }

  void HideWaitingScreen() {
    // Unity's string overload of StopCoroutine stops only coroutines started with the same name
    // string.
    StopCoroutine("WaitingScreenTimeOut");
    // Other boards are left alone; only the waitForPM board is replaced by backFromWaitingScreen.
    if (BoardManager.Instance.CurrentBoardIs(BoardManager.Board.waitForPM)) {
      BoardManager.Instance.ShowBoard(backFromWaitingScreen);
    }
  }

  public BoardManager.Board backFromWaitingScreen;

  IEnumerator WaitingScreenTimeOut() {
    // Falls back after 10 real seconds if no callback has closed the waiting screen.
    yield return new WaitForSecondsRealtime(10f);
    if (BoardManager.Instance.CurrentBoardIs(BoardManager.Board.waitForPM)) {
      HideWaitingScreen();
    }
  }

  /// <summary>
  /// Set after a doubleCoins video reward.
  /// </summary>
  public bool skipOneInterstitialAd;

  /// <summary>
  /// On success both ad kinds are cached so the first show has one ready.
  /// </summary>
  public void OnSdkInitialized(bool isSucc, string msg)
  {
    inappsInitialized = isSucc;

    if (isSucc)
    {
      ADHelper.Cache("Interstitial");
      ADHelper.Cache("Rewarded");
    }

    Debug.Log("sdk 初始化成功.....isSucc: "+ isSucc);
  }

  public void OnBannerAdLoaded(string adUnitId)
  {
  }

  public void OnBannerAdFailed(string adUnitId, string err)
  {
  }

  public void OnInterstitialLoaded(string adUnitId)
  {        
  }

  public void OnInterstitialDisplayed(string adUnitId)
  {
  }

  /// <summary>
  /// Each interstitial failure or dismissal requests a new one so the next show has a loaded ad.
  /// </summary>
  public void OnInterstitialFailed(string adUnitId, string err)
  {
    ADHelper.Cache("Interstitial");
  }

  public void OnInterstitialFailedToDisplay(string adUnitId, string err)
  {
    ADHelper.Cache("Interstitial");
  }

  public void OnInterstitialDismissed(string adUnitId)
  {
    ADHelper.Cache("Interstitial");
  }

  public void OnRewardedAdLoaded(string adUnitId)
  {
      
  }

  public void OnRewardedAdDisplayed(string adUnitId)
  {
    ADHelper.Cache("Rewarded");
  }

  public void OnRewardedAdFailed(string adUnitId, string err)
  {
    ADHelper.Cache("Rewarded");
  } 

  public void OnRewardedAdFailedToDisplay(string adUnitId, string err)
  {
    // Failure handling runs before a new rewarded ad is requested.
    VideoWatchingFailed();
    ADHelper.Cache("Rewarded");
  }

  public void OnRewardedAdReceived(string adUnitId)
  {
    ADHelper.Cache("Rewarded");
    // The next rewarded ad is requested before the reward is applied.
    VideoWatchedWithSuccess();
  }

  public void OnRewardedAdClosed(string adUnitId)
  {
    ADHelper.Cache("Rewarded");
  }

  public void OnRewardedAdComplete(string adUnitId)
  {

  }
}
