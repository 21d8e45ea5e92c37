/*
 * Runs the daily reward board, with the rewards claimed one per day in order. The next reward
 * index and the date of the last view are stored in ObscuredPrefs. CanShowDailyReward both checks
 * and records that date. InitBoard lays out ticks and the selection, then moves the stored index
 * forward before the claim. For that reason ButtonGet and GetAnimCor read index - 1. GetAnimCor
 * plays a fade, returns to the board saved in backBoard, and sets input back on.
 */
using System;
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class DailyBonusManager : MonoBehaviour
{
    private static DailyBonusManager instance;
    public static DailyBonusManager Instance 
    {
        get 
        {
            if (instance == null) 
            {
                instance = FindObjectOfType(typeof(DailyBonusManager)) as DailyBonusManager;

                if (instance == null) 
                {
                    Debug.LogError("[DoGo] DailyBonusManager not found!");
                }
            }

            return instance;
        }
    }
    
    public GameObject[] rewards;
    public GameObject[] checkTicks;
    public GameObject[] selections;
    public Image getAnimHelperImage;
    public int[] rewardCoinsValue;
    public int[] rewardUnlockCarIDValue;

    BoardManager.Board backBoard;


    public bool odebranoNagrode;
    bool blockButton;


    void Start() 
    {
    }

    int dailyBonusRewardIndex
    {
        get
        {
            // Index of the next reward to offer; it starts at 0 and is kept across sessions.
            return ObscuredPrefs.GetInt("dbri", 0);
        }

        set
        {
            ObscuredPrefs.SetInt("dbri", value);
        }
    }

    bool CanShowDailyReward(bool atStart = true)
    {

        // Never shown over the rate-me popup.
        if(BoardManager.Instance.CurrentBoardIs(BoardManager.Board.rateMePopup))
        {
            Debug.LogError("CanShowDailyReward ::: CurrentBoard = " + BoardManager.Instance.CurrentBoard);
            return false;
        }

        string lastDailyBonusView = ObscuredPrefs.GetString("dbr", string.Empty);

        // At startup a missing date means no view has been recorded yet, so nothing is shown and
        // nothing is stored. The post-level call passes false, which lets that first view through.
        if(atStart && lastDailyBonusView == string.Empty)
            return false;

        string today = System.DateTime.Now.Date.ToString();

        // The stored value is compared as a local date string. The method refuses a second view on
        // the same day and refuses once every reward has been taken.
        if((today == lastDailyBonusView) || (dailyBonusRewardIndex >= rewards.Length))
            return false;

        // Recording the date here means a true result uses up today's view, even if the board is
        // not claimed afterwards.
        ObscuredPrefs.SetString("dbr", today);

        return true;
    }

    public bool InitDailyBonus()
    {
        bool inView = false;

        getAnimHelperImage.enabled = false;

        if(CanShowDailyReward())
        {
            inView = true;

            backBoard = BoardManager.Board.mainMenu;
            ShowDailyBonus();
        }

        // Reward labels are filled in whether or not the board is shown. rewardCoinsValue must be
        // at least as long as rewards.
        for(int i=0;i<rewards.Length;i++)
        {            
            Text t = rewards[i].GetComponent<Text>();
            if(t != null)
            {
                t.text = rewardCoinsValue[i].ToString();
            }
        }

        return inView;
    }

    public void ShowDailyBonusAfterFirstLevel()
    {
        if(CanShowDailyReward(false))
        {
            backBoard = BoardManager.Board.resultScreen;
            ShowDailyBonus();
        }
        else
        {
            odebranoNagrode = true;
        }
    }
    


    void ShowDailyBonus()
    {
        InitBoard();
        BoardManager.Instance.ShowBoard(BoardManager.Board.dailyBonus);
    }
	
	private void InitBoard()
    {
        blockButton = false;

        for(int i=0;i<rewards.Length;i++)
        {
            // For example, with index 2, slots 0 and 1 show ticks, slots 2 and later show their
            // reward, and only slot 2 is selected. The index then becomes 3.
            checkTicks[i].SetActive(i < dailyBonusRewardIndex);
            rewards[i].SetActive(i >= dailyBonusRewardIndex);
            selections[i].SetActive(i == dailyBonusRewardIndex);
        }

        dailyBonusRewardIndex++;
    }


    public void ButtonGet()
    {
        // Blocks repeated presses until InitBoard clears the flag on the next display.
        if(blockButton == false)
        {
            blockButton = true;

            BoardManager.Instance.HideControlls();
            FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.dailyBonusReward);

            // A reward slot can grant coins, unlock a car, or both; a value of zero or less skips
            // that part.
            if(rewardCoinsValue[dailyBonusRewardIndex - 1] > 0)
            {
                CurrencyManager.Instance.AddCoin(rewardCoinsValue[dailyBonusRewardIndex - 1]);
            }
            if(rewardUnlockCarIDValue[dailyBonusRewardIndex - 1] > 0)
            {
                ShopManager.Instance.Unlock(rewardUnlockCarIDValue[dailyBonusRewardIndex - 1]);
                CarsCannon.Instance.SetRandomCarBodys();
            }

            StartCoroutine(GetAnimCor());
            odebranoNagrode = true;

        }
    }

    IEnumerator GetAnimCor()
    {
        getAnimHelperImage.transform.position = selections[dailyBonusRewardIndex - 1].transform.position;
        Color a,b;
        a = b = getAnimHelperImage.color;
        a.a = 0.0f;
        b.a = 1.0f;
        
        getAnimHelperImage.color = b;
        getAnimHelperImage.enabled = true;

        checkTicks[dailyBonusRewardIndex - 1].SetActive(true);
        rewards[dailyBonusRewardIndex - 1].SetActive(false);
        selections[dailyBonusRewardIndex - 1].SetActive(false);

        yield return new WaitForSecondsRealtime(0.1f);

        float factor = 0;
        float speed = 4;
        // At speed 4 the fade takes about 0.25 s of real time; Color.Lerp clamps the factor once
        // it passes 1.
        do
        {
            factor += Time.unscaledDeltaTime * speed;
            getAnimHelperImage.color = Color.Lerp(b,a,factor);
            yield return null;
        }
        while(factor < 1.0f);

        getAnimHelperImage.enabled = false;

        yield return new WaitForSecondsRealtime(0.5f);


        // Returns to the main menu or the result screen, depending on which entry point opened the
        // board.
        BoardManager.Instance.ShowBoard(backBoard);

        yield return new WaitForSecondsRealtime(0.5f);


        CarsCannon.Instance.allowInput = true;
        
    }


}
