/*
 * Runs a paged, draggable shop of unlockable items, saving each item's unlocked state and on/off
 * switch state in ObscuredPrefs. Init builds per-item arrays from the slider hierarchy, and
 * UpdateUnlockedItems fills a shared unlock mask that the pricing, random-pick and page-count
 * helpers all read. While enabled, Update turns mouse drags into a lerp factor that moves the
 * slider and snaps it to the nearest page; UpdatePageMarker then reads that page to set prices,
 * labels and button states. The random purchase and the rewarded video set blockShopButtons, which
 * freezes dragging and buttons until the lottery coroutine or the video callbacks clear it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Found lazily with FindObjectOfType on first access and cached after that.
    /// </summary>
    private static ShopManager instance;
    public static ShopManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ShopManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// The order of values matters: each value's integer is used as an index into pageMinID,
    /// pageMaxID, pageMultiplier, pageUnlockRandomPrice, pageIndicators and the label strings.
    /// </summary>
    public enum ShopPage
    {
        COMMON,
        RARE,
        LEGENDARY,
        SPECIAL,
    }
    public int[] carsPrices;
    public Transform sliderTrans;
    /// <summary>
    /// The index in this array is the item ID used everywhere else, including the prefs keys and
    /// the sprite array.
    /// </summary>
    public Transform[] sliderItemsInOrderID;
    /// <summary>
    /// Slider stop positions. The first and last are the ends of the lerp in Update, and there is
    /// one stop per page factor.
    /// </summary>
    public Vector3[] sliderTransPoss;
    /// <summary>
    /// The lower bound is inclusive and pageMaxID is exclusive. Both the counting loop and
    /// Random.Range(int, int) treat them this way.
    /// </summary>
    public int[] pageMinID;
    public int[] pageMaxID;
    Image[] sliderImages;
    public int[] sliderImagesInHierarchyToID;
    Image[] sliderImageeSelections;

    public Sprite[] shopItemSprites;
    public Text[] shopButtonTexts;
    public Color enabledFieldColor;
    public Color disabledFieldColor;
    public Color lotteryBlinkFieldColor;
    public Color lotteryBlinkItemColor;

    public Button buyRandomButton;
    ScaleAnim buyRandomButtonScaleAnim;
    public GameObject buyRandomButtonShine;
    public GameObject videoForCoinsButtonShine;

    GuiSwitch[] shopSwitches;
    ShopPage currentShopPage;
    public GameObject[] pageIndicators;
    public int[] pageMultiplier;
    public int[] pageUnlockRandomPrice;
    public Text pageLabelTxt;
    public Text pageUnlockRandomButtonTxt;
    public Text pageUnlockRandomShadowButtonTxt;
    public Text pageUnlockRandomButtonLabelTxt;
    public Text pageMultiplierTxt;
    public Image pageUnlockRandomCoinImage;
    string[] pageLableTextString = new string[]
    {
        "普通",
        "稀有",
        "传奇",
        "特殊"
    };
    int currentMultiplier;
    int currentUnlockRandomPrice;
    public GameObject unlockRandomButtonObject;

    public AnimationCurve lotteryTimes;
    int shopItemsCount = 0;
    bool initialized = false;
    /// <summary>
    /// Built in Init as evenly spaced values from 0 to 1, one for each slider position.
    /// </summary>
    float[] pageFactors; //0, 0.333, 0.666, 1
    public float sliderMoveFactor = 0.1f;
    public float snapSpeed = 8;

    public int maxItemID;
    BoardManager.Board boardToBack;
    public bool blockShopButtons = false;

    // Use this for initialization
    void Start()
    {
        // Disabling the component right after Init keeps Update from reading input until Show
        // turns it back on.
        if (!initialized) Init();

        this.enabled = false;
    }

    void Init()
    {
        initialized = true;
        buyRandomButtonScaleAnim = buyRandomButton.GetComponent<ScaleAnim>();
        pageFactors = new float[sliderTransPoss.Length];
        // With four slider positions the step is 1/3, which gives factors 0, 0.333, 0.667 and 1.
        float stepFactor = 1f / (sliderTransPoss.Length-1);
        for (int i = 0; i < pageFactors.Length; i++)
        {
            pageFactors[i] = i * stepFactor;
        }

        // Items are counted as the grandchildren of sliderTrans, one child per page, so the
        // per-item arrays are sized to match the hierarchy.
        for (int i = 0; i < sliderTrans.childCount; i++)
        {
            shopItemsCount += sliderTrans.GetChild(i).childCount;

        }

        sliderImages = new Image[shopItemsCount];
        sliderImageeSelections = new Image[shopItemsCount];
        shopSwitches = new GuiSwitch[shopItemsCount];

        for (int i = 0; i < sliderItemsInOrderID.Length; i++)
        {
            shopSwitches[i] = sliderItemsInOrderID[i].GetComponentInChildren<GuiSwitch>();
            sliderImages[i] = sliderItemsInOrderID[i].Find("Item").GetComponent<Image>();
            sliderImageeSelections[i] = sliderItemsInOrderID[i].Find("Bg").GetComponent<Image>();

            // Sprites are matched to items by the same index, so shopItemSprites must follow the
            // order of sliderItemsInOrderID.
            sliderImages[i].sprite = shopItemSprites[i];
        }

        for (int i = 0; i < shopSwitches.Length; i++)
        {
            if (shopSwitches[i] != null)
            {
                int defVal = 0;
                // Item 0 is switched on by default when no saved value exists, so a new player
                // starts with one enabled item.
                if (i == 0) //base skin
                    defVal = 1;

                // The "sis" key holds the on/off switch state. The unlock state is kept separately
                // under the "c" key read by IsUnlocked.
                if (ObscuredPrefs.GetInt("sis" + i, defVal) == 1)
                    shopSwitches[i].Enable();
                else shopSwitches[i].Disable(false);

                if (IsUnlocked(i) == false)
                {
                    shopSwitches[i].gameObject.SetActive(false);
                }
            }
        }

        // Every item starts drawn as locked. UpdateUnlockedItems later repaints only the unlocked
        // ones.
        for (int i = 0; i < shopItemsCount; i++)
        {
            MarkImageOnSliderAsLocked(i);
        }
    }

    public void Show()
    {
        // Unlock colours and the page marker are refreshed before the board is shown, so prices
        // reflect the current coin count.
        UpdateUnlockedItems();
        UpdatePageMarker();
        this.enabled = true;

        // The current board is saved before switching to the shop so that Hide can return to it.
        boardToBack = BoardManager.Instance.CurrentBoard;
        BoardManager.Instance.ShowBoard(BoardManager.Board.shop);
			PluginsBinding.Instance.ShowInterstitialAd ("lost"); 
    }

    void Hide()
    {
        this.enabled = false;
        // Re-randomises car bodies when the shop closes, so changes to enabled items apply to what
        // spawns next.
        CarsCannon.Instance.SetRandomCarBodys();
        BoardManager.Instance.ShowBoard(boardToBack);
    }

    public void MarkImageOnSliderAsUnlocked(int itemID)
    {
        sliderImages[itemID].color = Color.white;
        sliderImageeSelections[itemID].color = enabledFieldColor;
    }

    /// <summary>
    /// Black tint and the disabled field colour are also what the lottery uses to reset a blinking
    /// item.
    /// </summary>
    void MarkImageOnSliderAsLocked(int itemID)
    {
        sliderImages[itemID].color = Color.black;
        sliderImageeSelections[itemID].color = disabledFieldColor;
    }


    public void SetBall(int carID)
    {
    }

    /// <summary>
    /// Item 0 counts as unlocked whether or not its key is saved.
    /// </summary>
    public bool IsUnlocked(int carID)
    {
        if (carID == 0)//base 
            return true;

        return ObscuredPrefs.GetInt("c" + carID, 0) == 1;
    }

    /// <summary>
    /// Saves the unlock, then reveals and switches on the item's switch and saves that it is on.
    /// </summary>
    public void Unlock(int carID)
    {
        ObscuredPrefs.SetInt("c" + carID, 1);
        if (shopSwitches[carID] != null)
        {
            shopSwitches[carID].gameObject.SetActive(true);
            shopSwitches[carID].Enable();
            ObscuredPrefs.SetInt("sis" + carID, 1);
        }
		
        UpdateUnlockedItems();
    }

    /// <summary>
    /// Locked items and clicks while a purchase or video is running are ignored.
    /// </summary>
    public void Button_ItemOnSlider(int itemID)
    {
        if (blockShopButtons || !IsUnlocked(itemID))
            return;
        shopSwitches[itemID].Switch();
        // The switch still toggles for item 1, but its state is not written to prefs here.
        if (itemID != 1)
        {
            if (shopSwitches[itemID].switchEnabled)
                ObscuredPrefs.SetInt("sis" + itemID, 1);
            else ObscuredPrefs.SetInt("sis" + itemID, 0);
        }
        // The safeguard runs after a short delay, so the item can flip back on if this click left
        // every switch off.
        StartCoroutine(CheckIfAnyCarIsEnabled(itemID));
    }

    /// <summary>
    /// Waits 0.2 s of real time after a toggle. When no switch is on, the last toggled item is
    /// switched back on and saved as on, so at least one skin stays enabled.
    /// </summary>
    IEnumerator CheckIfAnyCarIsEnabled(int lastToggledCarID)
    {
        yield return new WaitForSecondsRealtime(0.2f);
        bool noneEnabled = true;
        for (int i = 0; i < shopSwitches.Length; i++)
        {
            if (shopSwitches[i].switchEnabled)
            {
                noneEnabled = false;
                break;
            }
        }

        if (noneEnabled)
        {
            shopSwitches[lastToggledCarID].Enable();
            ObscuredPrefs.SetInt("sis" + lastToggledCarID, 1);
        }
    }

    public void ButtonSliderBack()
    {
        if (blockShopButtons)
            return;
        Hide();
    }

    public void ButtonBuyRandom()
    {
        // Coins are checked against the price of the page the slider currently shows.
        if (CurrencyManager.Instance.coinsValue >= pageUnlockRandomPrice[(int)currentShopPage] && blockShopButtons == false)
        {
            // Buttons are blocked before the coins are spent. LotteryRandomCor clears the block
            // when it finishes.
            blockShopButtons = true;
            CurrencyManager.Instance.SpendCoint(pageUnlockRandomPrice[(int)currentShopPage]);
            BoardManager.Instance.HideControlls();
            StartCoroutine(LotteryRandomCor());

        }
    }
    public void ButtonWatchAd()
    {
        Debug.LogError("SHOP ::: ButtonWatchAd ::: blockShopButtons = " + blockShopButtons);
        // The block set here is cleared by AddCoinsForVideo on a reward or by
        // VideoAdFailedOrCancel.
        if (blockShopButtons == false && PluginsBinding.Instance.IsVideoAvailable(PluginsBinding.BonusType.addCoins))
        {
            blockShopButtons = true;
            PluginsBinding.Instance.ShowVideo(PluginsBinding.BonusType.addCoins);
            BoardManager.Instance.HideControlls();
        }
    }
    IEnumerator LotteryRandomCor()
    {
        // Random.Range with int bounds excludes the maximum, so this gives 20 to 29 blinks.
        int lotteryBlinks = UnityEngine.Random.Range(20, 30);
        int carIDToUnlock = 0;
        // The blink animation only runs when at least two items on the page are locked. With
        // exactly one, the item is picked directly.
        if (GetLockedCarsOnCurrentPage() > 1)
        {
            int[] values = GetLockedRandomCarIDTab(lotteryBlinks);
            // The sequence ends on the item that will be unlocked, so the last blink lands on the
            // prize.
            carIDToUnlock = values[values.Length - 1]; //last will be revealed

            float pitch = 1;
            int prevIndex = -1;
            for (int i = 0; i < lotteryBlinks; i++)
            {
                //hide prev
                if (prevIndex > -1)
                {
                    sliderImageeSelections[prevIndex].color = disabledFieldColor;
                    // The previous item is redrawn as locked, which works because every ID in the
                    // sequence is still locked.
                    sliderImages[prevIndex].color = Color.black;
                }

                sliderImageeSelections[values[i]].color = lotteryBlinkFieldColor;
                sliderImages[values[i]].color = lotteryBlinkItemColor;

                prevIndex = values[i];

                FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.lotteryBlink, 1, pitch);
                // The pitch rises 0.05 per blink. With 25 blinks the last one plays at 1 + 24 ×
                // 0.05 = 2.2.
                pitch += 0.05f;
                // i / (blinks - 1) runs from 0 to 1, so the curve sets the delay from the first
                // blink to the last.
                yield return new WaitForSecondsRealtime(lotteryTimes.Evaluate((float)i / (lotteryBlinks - 1)));
            }

            sliderImageeSelections[carIDToUnlock].color = disabledFieldColor;
        }
        else
        {
            carIDToUnlock = GetLockedRandomCarIDOnCurrentPage();
        }

        //its hiding only and then its invoking unlock and updating selection color
        //same for all shop items
        for (int i = 0; i < 3; i++)
        {
            sliderImageeSelections[carIDToUnlock].color = lotteryBlinkFieldColor;
            yield return new WaitForSecondsRealtime(0.033f);
            sliderImageeSelections[carIDToUnlock].color = disabledFieldColor;
            FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.lotteryBlink, 1, 6);
            yield return new WaitForSecondsRealtime(0.033f);
        }

        // Unlock repaints the item as unlocked and saves its switch as on. The page marker refresh
        // then recomputes affordability with the reduced coins.
        Unlock(carIDToUnlock);
        UpdateUnlockedItems();
        UpdatePageMarker();

        yield return new WaitForSecondsRealtime(0.1f);
        BoardManager.Instance.ShowControlls();
        blockShopButtons = false;
    }

    void Update()
    {
        if (!blockShopButtons)
        {
            if (Input.GetMouseButtonDown(0))
            {
                mousePosStartX = Input.mousePosition.x;
                mousePosLastX = mousePosStartX;
                snapToPage = false;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // The page marker is chosen from the raw factor before snapping. A factor above 1
                // still picks the last page, because it is nearest to 1.
                UpdatePageMarker();
                // The snap target comes from the slider's actual clamped position, so an overshoot
                // snaps back to the end page.
                currentLerpFactorSnapPos = GetClosesPageLerpFactorPos(sliderTrans.localPosition);
                snapToPage = true;
            }
            else if (Input.GetMouseButton(0))
            {
                // The horizontal pixel delta since the last frame is scaled into the factor. With
                // the default 0.1, a 5 px drag moves the factor by 0.5. The factor itself is not
                // clamped, but Vector3.Lerp clamps it when the slider is placed.
                currentLerpFactor += (Input.mousePosition.x - mousePosLastX) * sliderMoveFactor;
                mousePosLastX = Input.mousePosition.x;

            }

            if (snapToPage)
            {
                // Eases toward the target by a share of the gap each frame. Unscaled time keeps
                // the easing moving while time scale is zero.
                currentLerpFactor = Mathf.Lerp(currentLerpFactor, currentLerpFactorSnapPos, snapSpeed * Time.unscaledDeltaTime);
            }

            sliderTrans.localPosition = Vector3.Lerp(sliderTransPoss[0], sliderTransPoss[sliderTransPoss.Length - 1], currentLerpFactor);

            // Escape closes the shop only while the shop board is showing and no purchase or video
            // is in progress.
            if (Input.GetKeyDown(KeyCode.Escape) && BoardManager.Instance.CurrentBoardIs(BoardManager.Board.shop))
            {
                Hide();
            }
        }
    }
    float mousePosStartX;
    float mousePosLastX;
    bool snapToPage;
    float currentLerpFactor;
    float currentLerpFactorSnapPos;
    /// <summary>
    /// Returns the stored position nearest to pos. On a tie the lower index wins because the
    /// comparison is strict.
    /// </summary>
    Vector3 GetClosesPagePos(Vector3 pos)
    {
        float minDistance = float.MaxValue;
        int bestID = -1;
        for (int i = 0; i < sliderTransPoss.Length; i++)
        {
            float dist = Vector3.Distance(pos, sliderTransPoss[i]);
            if (dist < minDistance)
            {
                minDistance = dist;
                bestID = i;
            }
        }

        return sliderTransPoss[bestID];
    }

    float GetClosesPageLerpFactorPos(Vector3 pos)
    {
        float minDistance = float.MaxValue;
        int bestID = -1;
        for (int i = 0; i < sliderTransPoss.Length; i++)
        {
            float dist = Vector3.Distance(pos, sliderTransPoss[i]);
            if (dist < minDistance)
            {
                minDistance = dist;
                bestID = i;
            }
        }

        // Turns the nearest stop index into a factor. With four stops, index 2 gives 2 / 3 ≈
        // 0.667.
        return (float)bestID / (sliderTransPoss.Length - 1);
    }


    /// <summary>
    /// Returns the index of the nearest page factor. For example, 0.4 with factors 0, 0.333, 0.667
    /// and 1 gives 1, the RARE page.
    /// </summary>
    int GetPageIndex(float lerpFactor)
    {
        float minDistance = float.MaxValue;
        int bestID = -1;
        for (int i = 0; i < pageFactors.Length; i++)
        {
            float dist = Mathf.Abs(lerpFactor - pageFactors[i]);
            if (dist < minDistance)
            {
                minDistance = dist;
                bestID = i;
            }
        }

        return bestID;
    }


    /// <summary>
    /// Created once and only ever set to true, so a locked entry becomes true when a later refresh
    /// finds the item unlocked.
    /// </summary>
    bool[] unlockedCarIDsMask = null;
    public void UpdateUnlockedItems()
    {
        if (!initialized) Init();

        if (unlockedCarIDsMask == null)
            unlockedCarIDsMask = new bool[shopItemsCount];

        int unlockedCounter = 0;
        for (int i = 0; i < unlockedCarIDsMask.Length; i++)
        {
            if (IsUnlocked(i))
            {
                if (i < shopItemsCount)
                {
                    MarkImageOnSliderAsUnlocked(i);
                    unlockedCounter++;
                }

                unlockedCarIDsMask[i] = true;
            }
        }

        // Shows unlocked items against the sprite count, for example "5/20", on every shop button
        // text.
        string counterText = unlockedCounter + "/" + shopItemSprites.Length;
        for (int i = 0; i < shopButtonTexts.Length; i++)
        {
            shopButtonTexts[i].text = counterText;

        }
    }



    /// <summary>
    /// Returns the price of the lowest-ID locked item. A free item or no locked items gives
    /// int.MaxValue, so no coin amount reaches it.
    /// </summary>
    public int GetCoinValueTriggerToOpenShop()
    {

        if (unlockedCarIDsMask == null)
            UpdateUnlockedItems();

        for (int i = 0; i < unlockedCarIDsMask.Length; i++)
        {
            if (unlockedCarIDsMask[i] == false)
            {
                if (carsPrices[i] == 0) //free
                    return int.MaxValue;

                return carsPrices[i];
            }
        }

        return int.MaxValue;
    }

    public int UnlockedNewItem()
    {
        return -1;
    }


    public void AddCoinsForVideo()
    {
        blockShopButtons = false;
        // Grants a fixed 350 coins, then refreshes the page marker so the buy button can become
        // affordable.
        CurrencyManager.Instance.AddCoin(350, false);
        UpdatePageMarker();
        BoardManager.Instance.ShowControlls();

    }

    IEnumerator ButtonWatchAdVisible()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        blockShopButtons = false;
    }

    public void VideoAdFailedOrCancel()
    {
        blockShopButtons = false;
        // Shows the shop board again after the video closes without a reward.
        BoardManager.Instance.ShowBoard(BoardManager.Board.shop);
    }


    void UpdatePageMarker()
    {
        // The page comes from the same lerp factor Update moves, so this is correct once the drag
        // has been released.
        currentShopPage = (ShopPage)GetPageIndex(currentLerpFactor);

        for (int i = 0; i < pageIndicators.Length; i++)
        {
            pageIndicators[i].SetActive(i == (int)currentShopPage);
        }

        currentMultiplier = pageMultiplier[(int)currentShopPage];
        currentUnlockRandomPrice = pageUnlockRandomPrice[(int)currentShopPage];

        pageLabelTxt.text = pageLableTextString[(int)currentShopPage];
        pageMultiplierTxt.text = "获得金币 X" + currentMultiplier;
        pageUnlockRandomButtonTxt.text = currentUnlockRandomPrice.ToString();
        pageUnlockRandomShadowButtonTxt.text = pageUnlockRandomButtonTxt.text;

        // The random purchase is affordable when the page price is at or below the current coins.
        // Otherwise the shine moves to the video-for-coins button.
        bool interactable = currentUnlockRandomPrice <= CurrencyManager.Instance.coinsValue;

        buyRandomButton.interactable = interactable;

        pageUnlockRandomButtonTxt.enabled = interactable;
        pageUnlockRandomButtonLabelTxt.enabled = interactable;

        if (interactable)
        {
            pageUnlockRandomCoinImage.color = Color.white;
            buyRandomButtonScaleAnim.Enable();
            buyRandomButtonShine.SetActive(true);
            videoForCoinsButtonShine.SetActive(false);
        }
        else
        {
            pageUnlockRandomCoinImage.color = new Color(1, 1, 1, 0.4f);
            buyRandomButtonScaleAnim.Disable();
            buyRandomButtonShine.SetActive(false);
            videoForCoinsButtonShine.SetActive(true);
        }

        // Hidden when the page has nothing left to unlock. The SPECIAL page always counts zero, so
        // the button never shows there.
        unlockRandomButtonObject.SetActive(GetLockedCarsOnCurrentPage() > 0);
    }


    public Sprite GetItemSprite(int itemID)
    {
        return shopItemSprites[itemID];
    }

    /// <summary>
    /// Picks by rejection sampling until an unlocked item is hit, and with onlyEnabled also one
    /// whose switch is on. After 10000 draws it gives 0.
    /// </summary>
    public int GetUnlockedRandomCarID(bool onlyEnabled = true)
    {
        if (!initialized) Init();
        if (unlockedCarIDsMask == null)
            UpdateUnlockedItems();
        int rand = 0;
        int counter = 0;
        do
        {
            if (counter++ > 10000) //just in case with some unsuspected loop... but this should last max 1000loops
            {
                Debug.LogError("[GalmeLor] wd wxp");
                rand = 0;
                break;
            }

            rand = UnityEngine.Random.Range(0, shopItemsCount);
        } while (unlockedCarIDsMask[rand] == false || (onlyEnabled && shopSwitches[rand].switchEnabled == false));

        return rand;
    }

    /// <summary>
    /// Draws IDs in the current page's [min, max) range until a locked one is hit. If the draw
    /// limit is reached, the last draw is returned.
    /// </summary>
    int GetLockedRandomCarIDOnCurrentPage()
    {
        int rand = 0;
        int counter = 0;
        do
        {
            if (counter++ > 100000) //just in case with some unsuspected loop... but this should last max 1000loops
            {
                Debug.LogError("[GalmeLor] wd wxp");
                break;
            }

            rand = UnityEngine.Random.Range(pageMinID[(int)currentShopPage], pageMaxID[(int)currentShopPage]);
        } while (unlockedCarIDsMask[rand]);

        return rand;
    }

    /// <summary>
    /// Each entry differs only from the one before it, not from all earlier ones, so the blink
    /// always moves but can revisit an item.
    /// </summary>
    public int[] GetLockedRandomCarIDTab(int length)
    {
        int[] lockedCarIDsOnPage = new int[length];

        for (int i = 0; i < length; i++)
        {
            int counter = 0;
            do
            {
                if (counter++ > 100000) //just in case with some unsuspected loop... but this should last max 1000loops
                {
                    Debug.LogError("[GalmeLor] wd wxp");
                    break;
                }

                lockedCarIDsOnPage[i] = GetLockedRandomCarIDOnCurrentPage();
            } while (i > 0 && lockedCarIDsOnPage[i] == lockedCarIDsOnPage[i - 1]);
        }

        return lockedCarIDsOnPage;
    }

    /// <summary>
    /// Counts locked IDs in the page's [min, max) range. The SPECIAL page is not handled by the
    /// switch, so it always returns 0.
    /// </summary>
    int GetLockedCarsOnCurrentPage()
    {
        int counter = 0;
        switch (currentShopPage)
        {
            case ShopPage.COMMON:
            case ShopPage.RARE:
            case ShopPage.LEGENDARY:
                for (int i = pageMinID[(int)currentShopPage]; i < pageMaxID[(int)currentShopPage]; i++)
                {
                    if (!unlockedCarIDsMask[i])
                        counter++;
                }
                break;
        }
        return counter;
    }
}
