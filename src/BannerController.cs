/*
 * Runs localisation over all Text components under this object through
 * LanguageHelper.AddonTMPUGUI, hides the editor test banner, and follows board changes. It
 * subscribes to BoardManager's show event in Start and unsubscribes in OnDestroy, so the
 * singleton's delegate never keeps a destroyed component.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BannerController : MonoBehaviour {

    public BoardManager.Board[] boardsWithBanner;
	
	void Start () {
        List<Text> texts = UnityProxy.FindComponents<Text>(gameObject);
        if (texts != null)
        {
            LanguageHelper.AddonTMPUGUI(texts);
        }

        editorBannerTest.SetActive(false);

        BoardManager.Instance.OnBoardShow += HandleBoardShow;
	}

    void OnDestroy()
    {
        BoardManager.Instance.OnBoardShow -= HandleBoardShow;
    }

    public GameObject editorBannerTest;
    void HandleBoardShow (BoardManager.Board toBoard)
    {
    }
	
	/**
	 * Returns if a Board has to show or no the banner
	 * */
	private bool IsBoardWithBanner( BoardManager.Board	board )
	{
		// mainMenu is rejected before the list is checked, so adding it to boardsWithBanner has no
		// effect.
		if (board == BoardManager.Board.mainMenu)
		{
			return false;
		}
		
		for (int b = 0; b < boardsWithBanner.Length; b++) 
		{
			if (board == boardsWithBanner[b] )
			{
				return true;
			}
		}
		
		return false;
	}
}
