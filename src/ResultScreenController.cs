/*
 * Drives the level result screen. Show starts ShowCor at most once until the board hides. ShowCor
 * fills the level, points, cars and near-miss texts and switches BoardManager to the result board.
 * After realtime pauses of 0.5 s and 0.75 s, it starts the win sound, the particles and the score
 * tally. Board show and hide events, subscribed in Start, decide between offering the new-item
 * panel and a video reward that adds coins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResultScreenController : MonoBehaviour {

	static ResultScreenController instance;
	public static ResultScreenController Instance {
		get { 
			if (instance == null)
				instance = FindObjectOfType<ResultScreenController> ();
			return ResultScreenController.instance;
		}
	}

    public UnityEngine.UI.Text pointsTxt;
    public UnityEngine.UI.Text levelTxt;
    public UnityEngine.UI.Text carsCountTxt;
    public UnityEngine.UI.Text nearMissesCountTxt;


    public GuiRectAnim newItemObject;
	public GuiRectAnim showDoubleCoinsObject;
	public UnityEngine.UI.Image newBallImage;
	public UnityEngine.UI.Image newItemImage;

	public UnityEngine.UI.Text doubleCoinsButtonValueTxt;
	public UnityEngine.UI.Text doubleCoinsButtonValueTxtShadow;
	int doubleCoinsButtonValue = 300;
	/// <summary>
	/// Set by Show and cleared only when the result board hides, which blocks repeated ShowCor runs
	/// in between.
	/// </summary>
	bool show;

	int newItemID;
	[SerializeField]
	private bool showNewItem;

	public ResultScreenAnim resultScreenAnim;

	void Start() {
		// Text components under this object are passed to the language helper only when the search
		// returns a list.
		List<UnityEngine.UI.Text> translatableTexts = UnityProxy.FindComponents<UnityEngine.UI.Text> (gameObject);
		if (translatableTexts != null)
			LanguageHelper.AddonTMPUGUI (translatableTexts);
		
		BoardManager.Instance.OnBoardShow += HandleBoardShow;
		BoardManager.Instance.OnBoardHide += HandleBoardHide;
	}

	/// <summary>
	/// Removes the handlers added in Start so BoardManager stops calling into a destroyed screen.
	/// </summary>
	void OnDestroy() {
		BoardManager.Instance.OnBoardShow -= HandleBoardShow;
		BoardManager.Instance.OnBoardHide -= HandleBoardHide;
	}

	public void Show() {
		if (!BoardManager.Instance.CurrentBoardIs (BoardManager.Board.resultScreen) && !show) {
			show = true;
			StartCoroutine ("ShowCor");
		}
	}

	IEnumerator ShowCor() {
		ShopManager.Instance.UpdateUnlockedItems ();
		resultScreenAnim.coinsTxt.text = CurrencyManager.Instance.currentCoins.ToString ();
		pointsTxt.text = PointsManager.Instance.points.ToString ();
        levelTxt.text = "关卡 " + (LevelManager.currentLevelID + 1);
		ScenePrefabsManager scenePrefabsManager = FindObjectOfType<ScenePrefabsManager> ();
		carsCountTxt.text = scenePrefabsManager.GetCarsAmountInAllPlatform ().ToString();
		nearMissesCountTxt.text = CurrencyManager.Instance.currentMisses.ToString();
		BoardManager.Instance.ShowBoard (BoardManager.Board.resultScreen);
		yield return new WaitForSecondsRealtime (0.5f);
		LevelManager.Instance.ResetChunkIndicators ();
		yield return new WaitForSecondsRealtime (0.75f);
        FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.levelWin);
        LevelWinParticles.Instance.Show();
		resultScreenAnim.ShowAnim ();
	}

	void HandleBoardShow (BoardManager.Board board)
	{
		if (board == BoardManager.Board.resultScreen) {
			// Reaching the shop's coin threshold shows the new-item panel instead of the video
			// offer.
			if (CurrencyManager.Instance.coinsValue >= ShopManager.Instance.GetCoinValueTriggerToOpenShop()) {
				newItemObject.Show (null);
				showDoubleCoinsObject.HideImmediately ();
			} else {
				if (newItemObject.show)
					newItemObject.HideImmediately ();
				
				// The reward is the level's coins with a floor of 300: 120 coins offers 300, and
				// 450 coins offers 450.
				if (CurrencyManager.Instance.currentCoins < 300)
					doubleCoinsButtonValue = 300;
				else
					doubleCoinsButtonValue = CurrencyManager.Instance.currentCoins;
				doubleCoinsButtonValueTxt.text = doubleCoinsButtonValue.ToString ();
				doubleCoinsButtonValueTxtShadow.text = doubleCoinsButtonValue.ToString ();
                // The offer panel appears only when a rewarded video is ready for this bonus type.
                if (PluginsBinding.Instance.IsVideoAvailable(PluginsBinding.BonusType.doubleCoins))
                    showDoubleCoinsObject.Show(null);
                else
                    showDoubleCoinsObject.HideImmediately();

            }

		}
	}

	void HandleBoardHide (BoardManager.Board board)
	{
		if (board == BoardManager.Board.resultScreen) {
			show = false;
			newItemObject.Hide (null);
			showDoubleCoinsObject.Hide (null);
			resultScreenAnim.bestScoreAnim.Hide (null);
		}
		// Particles stop whenever any board hides, not only the result board.
		resultScreenAnim.resultScreenParticles.Disable ();
	}

	public void InitNewItem(int itemID) {
		showNewItem = true;
		newItemImage.sprite = ShopManager.Instance.GetItemSprite (itemID);
		newItemID = itemID;
	}

	public void Button_HideResultScreen() {
		GameManager.Instance.LoadNextLevel ();
	}

	public void Button_DoubleCoinsForVideo() {
		PluginsBinding.Instance.ShowVideo (PluginsBinding.BonusType.doubleCoins);
	}

	public void DoubleCoinsSuccess() {
		// Adds the same value shown on the button, then rechecks the shop threshold because the
		// new coins may cross it.
		CurrencyManager.Instance.AddCoin (doubleCoinsButtonValue, false);
		showDoubleCoinsObject.Hide (null);
		if (CurrencyManager.Instance.coinsValue >= ShopManager.Instance.GetCoinValueTriggerToOpenShop()) {
			newItemObject.Show (null);
		}
	}
}
