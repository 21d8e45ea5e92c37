/*
 * Singleton that switches between UI boards, with each enum value used as an index into the boards
 * array. ShowBoard hides the current board unless the new one sets dontHideOther, raises
 * OnBoardHide with the old board, shows the new one, raises OnBoardShow, and hides the banner ad.
 * On the result screen, when no interstitial is shown, it moves the tap text and schedules the
 * banner and a tap-text reset through Invoke.
 */
using UnityEngine;
using System;

public class BoardManager : MonoBehaviour 
{
	/// <summary>
	/// Values from 0 upward index boards, so the array order must match the enum; none is -1 and
	/// cannot be used as an index.
	/// </summary>
	public enum Board
	{
		none				= -1,
		mainMenu			= 0,
		continueGamePopup	= 1,
		shop				= 2,
		loadingScreen		= 3,
		gameplay			= 4,
		resultScreen		= 5,
		waitForPM			= 6,
		dailyBonus			= 7,
        rateMePopup         = 8,
	}

    private Vector3 m_result_screen_taptext_pos_normal = Vector3.zero;
    private Vector3 m_result_screen_taptext_pos_below = Vector3.zero;

	static BoardManager instance;

	public static BoardManager Instance
	{
		get
		{
			if( instance == null )
			{
				// Found lazily on first access; stays null if the scene has no BoardManager.
				instance = GameObject.FindObjectOfType<BoardManager>();
			}
			
			return instance;
		}
	}


	public BoardAnim[] boards;

    [HideInInspector]
	private Board currentBoard = Board.none;
	public Board	CurrentBoard{get{ return currentBoard; } }

    /**
     * Shows the Board that we pass as parameter and Hides the current Board
     * If the Board to Show hasn't the dontHideOther parameter true
     * 
     * @param Board
     * */

	public void ShowBoard( Board newBoard )
	{
		// The old board hides before currentBoard changes, and OnBoardHide gets the previous
		// value, which is none on the first call.
		if( currentBoard != Board.none && boards[ (int)newBoard ].dontHideOther == false )
		{
			boards[ (int)currentBoard ].Hide();
		}
		if (OnBoardHide != null)
		{
			OnBoardHide(currentBoard);
		}
		currentBoard = newBoard;

        BoardAnim boardAnim = boards[(int)currentBoard];

        if (Board.resultScreen == currentBoard)
        {
            if (!PluginsBinding.Instance.ShowInterstitialAd("win"))
            {
                m_tapText = boardAnim.transform.Find("BottomContent/TapText");
                // Vector3.zero marks the positions as not yet measured, so they are taken once:
                // normal is 40 above the current position, below is 180 lower than normal.
                if (m_result_screen_taptext_pos_normal == Vector3.zero)
                {
                    m_result_screen_taptext_pos_normal = m_tapText.localPosition + new Vector3(0, 40, 0);
                    m_result_screen_taptext_pos_below = m_result_screen_taptext_pos_normal - new Vector3(0, 180, 0);
                }

                bool bNeedLag = !ADHelper.IsReview();
                // Text sits low while the banner appears after 2 s, then returns to normal at 2.5
                // s.
                if (bNeedLag)
                {
                    m_tapText.localPosition = m_result_screen_taptext_pos_below;
                    Invoke("ShowBannerAd", 2);

                    Invoke("ResetTapText", 2.5f);
                }
                else
                {
                    m_tapText.localPosition = m_result_screen_taptext_pos_normal;
                    Invoke("ShowBannerAd", .5f);
                }
            }
        }
		boardAnim.Show();
		if (OnBoardShow != null)
		{
			OnBoardShow(currentBoard);
		}
		// Runs after the Invoke calls above, so the banner hides now and only reappears when
		// ShowBannerAd fires.
		PluginsBinding.Instance.HideBanner();
	}
	public Action<Board> OnBoardShow = null;
	public Action<Board> OnBoardHide = null;
    private Transform m_tapText = null;

    private void ResetTapText()
    {
        if (m_result_screen_taptext_pos_normal != Vector3.zero && m_tapText != null)
        {
            m_tapText.transform.localPosition = m_result_screen_taptext_pos_normal;
            m_tapText = null;
        }
    }
    private void ShowBannerAd()
    {
        PluginsBinding.Instance.ShowBanner();
    }

	public bool CurrentBoardIs( Board board )
	{
		return board == currentBoard;
	}

    public void HideControlls()
    {
        boards[(int)currentBoard].HideControls();
    }
    /// <summary>
    /// Shows the whole current board again, not just its controls.
    /// </summary>
    public void ShowControlls()
    {
        boards[(int)currentBoard].Show();
    }
}
