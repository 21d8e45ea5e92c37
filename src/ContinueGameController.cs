/*
 * Runs the continue-or-restart popup that appears after a game over. It listens for the
 * BoardManager board show and hide events. ShowBoard chooses between a countdown mode, which
 * offers a continue by rewarded video, and a stats mode. It schedules the banner and the no-thanks
 * button position through Invoke and coroutines called by name. DisableGameOverPopup runs a
 * 10-second countdown and then falls back to stats mode. StopTimer cancels that coroutine and any
 * pending invokes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ContinueGameController : MonoBehaviour 
{
    private static ContinueGameController instance;
    public static ContinueGameController Instance 
    {
        get 
        {
            if (instance == null) 
            {
                instance = FindObjectOfType<ContinueGameController>();
            }

            return instance;
        }
    }

    public bool showCountDown;

    public Image gameoverPopupTimer;
    public Image[] chunks;
    public Text parkedTxt;
    public Text levelTxt;

    public GuiRectAnim noThanxButton;
    public GuiRectAnim continueButton;
    public GuiRectAnim noAdsButton;
    public GuiRectAnim timerCircle;
    public GuiRectAnim statsPanel;

    public Text parkedCarsValue;
    public Text missesValue;
    public Text coinsValue;

    public float restartLevelDelay = 0.75f;

    Vector3 m_nothanks_pos_below = Vector3.zero;
    Vector3 m_nothanks_pos_normal = Vector3.zero;

    void Awake()
    {
        List<Text> textList = UnityProxy.FindComponents<Text>( gameObject );
        if( textList != null ) { LanguageHelper.AddonTMPUGUI( textList );}

        BoardManager.Instance.OnBoardShow += HandleBoardShow;
        BoardManager.Instance.OnBoardHide += HandleBoardHide;
        
        // Every animated element starts hidden; ShowBoard decides which ones appear.
        continueButton.HideImmediately();
        noAdsButton.HideImmediately();
        statsPanel.HideImmediately();
        timerCircle.HideImmediately();
        noThanxButton.HideImmediately();
    }

    void OnDestroy()
    {
        // Unsubscribes the handlers added in Awake, so BoardManager does not keep calling into a
        // destroyed popup.
        BoardManager.Instance.OnBoardShow -= HandleBoardShow;
        BoardManager.Instance.OnBoardHide -= HandleBoardHide;
    }

    void HandleBoardShow (BoardManager.Board board)
    {
        if(board == BoardManager.Board.continueGamePopup)
        {
            ShowBoard();
        }
    }

    void HandleBoardHide (BoardManager.Board board)
    {
        if(board == BoardManager.Board.continueGamePopup)
        {
            noThanxButton.Hide();
            continueButton.Hide();
            noAdsButton.Hide();
            statsPanel.Hide();
            timerCircle.Hide();
        }
    }


    void ShowBoard()
    {
        for(int i=0;i<chunks.Length;i++)
        {
            // One image is lit for each chunk already passed; for example, chunk ID 2 enables the
            // first two images.
            chunks[i].enabled = (i < LevelManager.currentLevelChunkID);
        }

        ScenePrefabsManager spm = FindObjectOfType<ScenePrefabsManager>();

        // For example, 7 parked cars out of 20 on all platforms gives 35, which is shown rounded.
        float parkedPercent = ( (float)CarsCannon.Instance.GetParkedCars() / spm.GetCarsAmountInAllPlatform() * 100.0f );

        parkedTxt.text = "完成进度 " + Mathf.RoundToInt(parkedPercent) + "%";
        // currentLevelID counts from zero, so it is shown plus one.
        levelTxt.text = "关卡 " + (LevelManager.currentLevelID + 1);

        // Vector3.zero marks the positions as not yet cached. The button's show position is stored
        // on the first display, and a spot 180 units lower is derived from it.
        if(m_nothanks_pos_normal == Vector3.zero)
        {
            m_nothanks_pos_normal = noThanxButton.showPosLocal;
            m_nothanks_pos_below = m_nothanks_pos_normal - new Vector3(0,180.0f,0);
        }

        bool reviewMode = ADHelper.IsReview();

        Debug.Log("isReview = " + reviewMode);

        // The countdown path needs three things: the flag is set, at least one chunk has been
        // passed, and a continue video is ready. Otherwise the stats path runs.
        if( showCountDown && LevelManager.currentLevelChunkID > 0 && PluginsBinding.Instance.IsVideoAvailable( PluginsBinding.BonusType.continueGame ) )
        {
            noThanxButton.awaked = false;

            if(reviewMode == false)
            {
                // Outside review mode the no-thanks button starts lower down. The button is moved
                // back 0.5 s after the banner appears.
                noThanxButton.transform.localPosition = m_nothanks_pos_below;
                this.Invoke( "ShowBannerAd", 3.5f);
                this.Invoke( "ResetNoThanks", 4.0f);
            }
            else
            {
                noThanxButton.transform.localPosition = m_nothanks_pos_normal;
                this.Invoke( "ShowBannerAd", 0.5f);
            }

            // Started by name so that StopCoroutine with the same string can end it in StopTimer.
            StartCoroutine("DisableGameOverPopup");

            continueButton.Show();
            timerCircle.Show();
            noAdsButton.Hide();
            statsPanel.Hide();
        }
        else
        {
            noThanxButton.awaked = false;

            // When an interstitial is shown, the button stays at its normal place and no banner or
            // reset is scheduled.
            if( PluginsBinding.Instance.ShowInterstitialAd("lost") == false)
            {
                if(reviewMode == false)
                {
                    noThanxButton.transform.localPosition = m_nothanks_pos_below;

                    if( showCountDown )
                    {
                        this.Invoke( "ShowBannerAd", 2.5f);
                        this.Invoke( "ResetNoThanks", 3.0f);
                    }
                    else
                    {
                        this.Invoke( "ShowBannerAd", 1.5f);
                        this.Invoke( "ResetNoThanks", 2.0f);
                    }
                }
                else
                {
                    noThanxButton.transform.localPosition = m_nothanks_pos_normal;
                    this.Invoke( "ShowBannerAd", 0.5f);
                }
            }
            else
            {
                noThanxButton.transform.localPosition = m_nothanks_pos_normal;
            }

            timerCircle.HideImmediately();

            continueButton.HideImmediately();
            continueButton.Hide();
            statsPanel.Show();
            
            if(showCountDown)
            {
                // Stopped first so that a repeat display does not run two delayed shows at once.
                StopCoroutine("ShowNoThanxButtonCor");
                StartCoroutine("ShowNoThanxButtonCor");
            }
            else
            {
                noThanxButton.Show();
            }
        }

        parkedCarsValue.text = CarsCannon.Instance.GetParkedCars().ToString();
        missesValue.text = CurrencyManager.Instance.currentMisses.ToString();
        coinsValue.text = CurrencyManager.Instance.currentCoins.ToString();

        // Cleared after one display, so later game overs take the stats path until the flag is set
        // again.
        if(showCountDown) showCountDown = false;
    }

    void ResetNoThanks()
    {
        // Does nothing until ShowBoard has cached the normal position.
        if(m_nothanks_pos_normal != Vector3.zero)
        {
            noThanxButton.transform.localPosition = m_nothanks_pos_normal;
        }
    }

    void ShowBannerAd()
    {
        PluginsBinding.Instance.ShowBanner();
    }

    IEnumerator ShowNoThanxButtonCor()
    {
        // Uses real time so the delay still runs while timeScale is zero.
        yield return new WaitForSecondsRealtime(1.0f);
        noThanxButton.Show();
    }

    IEnumerator DisableGameOverPopup()
    {
        float gameoverDuration = 10.0f;
        float startTime = Time.unscaledTime;
        float endTime = startTime + gameoverDuration;

        gameoverPopupTimer.fillAmount = 1.0f;
        gameoverPopupTimer.enabled = true;

        do
        {
            // The fill drains from 1 to 0 over 10 unscaled seconds. It drops below 0.8 after about
            // 2 s, and the no-thanks button then appears if it is not already shown.
            gameoverPopupTimer.fillAmount = 1.0f - ((Time.unscaledTime - startTime) / gameoverDuration);

            if(noThanxButton.show == false)
            {
                if(gameoverPopupTimer.fillAmount < 0.8f)
                {
                    noThanxButton.Show();
                }
            }

            yield return null;
        }
        while(Time.unscaledTime < endTime);

        gameoverPopupTimer.enabled = false;


        // When time runs out, the popup switches to the stats layout and tries an interstitial.
        continueButton.Hide();
        statsPanel.Show();
        timerCircle.Hide();
        noThanxButton.Show();

        PluginsBinding.Instance.ShowInterstitialAd("lost");
    }

    public void Button_Restart()
    {
        if(BoardManager.Instance.CurrentBoardIs(BoardManager.Board.continueGamePopup))
        {
            // Passing false keeps the current timer fill on screen while the level reloads.
            StopTimer(false);
            GameManager.Instance.ReloadLevelAfterGameOver( restartLevelDelay );
        }
    }

    public void Button_Resume()
    {
        if(BoardManager.Instance.CurrentBoardIs(BoardManager.Board.continueGamePopup))
        {
            StopTimer(false);
            // The result comes back through VideoAdWatchedSuccesfull or VideoAdFailedOrCancel.
            PluginsBinding.Instance.ShowVideo(PluginsBinding.BonusType.continueGame);
        }
    }

    public void VideoAdWatchedSuccesfull()
    {
        GameManager.Instance.ContinueLevelAfterGameOver();
        // The default reset refills the timer image for the next game over.
        StopTimer();
    }
    public void VideoAdFailedOrCancel()
    {
        // A failed or cancelled video restarts the countdown from the full 10 seconds and drops
        // any pending banner or button reset.
        StartCoroutine("DisableGameOverPopup");
        this.CancelInvoke( "ShowBannerAd" );
        this.CancelInvoke( "ResetNoThanks" );
    }

    public void StopTimer( bool reset = true )
    {
        StopCoroutine("DisableGameOverPopup");

        this.CancelInvoke( "ShowBannerAd" );
        this.CancelInvoke( "ResetNoThanks" );

        if(reset) gameoverPopupTimer.fillAmount = 1.0f;
    }

}
