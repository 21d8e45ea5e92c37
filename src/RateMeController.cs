/*
 * Shows the rate prompt once: TryShow checks a saved PlayerPrefs flag and the level, ShowBoard
 * clears the flag and remembers the current board, and either button returns to that board.
 */
using UnityEngine;

public class RateMeController : MonoBehaviour {

	static RateMeController instance;
	public static RateMeController Instance {
		get {
			if (instance == null)
				instance = GameObject.FindObjectOfType<RateMeController> ();
			return instance;
		}
	}

	BoardManager.Board boardToBack;

	public bool TryShow() {
		// The flag defaults to 1, so the popup is offered from level index 3 on until it has been
		// shown once.
		if (PlayerPrefs.GetInt ("csr", 1) == 1 && LevelManager.currentLevelID >= 3) {
			ShowBoard ();
			return true;
		}
		return false;
	}

	void ShowBoard() {
		PlayerPrefs.SetInt ("csr", 0);
		boardToBack = BoardManager.Instance.CurrentBoard;
		BoardManager.Instance.ShowBoard (BoardManager.Board.rateMePopup);
	}

	public void Button_YES() {
		PluginsBinding.Instance.OpenRateMe ();
		Hide ();
	}

	public void Button_NO() {
		Hide ();
	}

	void Hide() {
		BoardManager.Instance.ShowBoard (boardToBack);
	}
}
