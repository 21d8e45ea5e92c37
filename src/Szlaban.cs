using UnityEngine;

/// <summary>
/// The barrier at the start of a platform; its green glow shows while it is open.
/// </summary>
public class Szlaban : MonoBehaviour 
{
	public SpriteRenderer glowGreen;

	// While the main menu shows the barrier stands open, so a release on the menu closes it only
	// until the next frame and a tap can still start the run.
	void Update()
	{
		if(BoardManager.Instance.CurrentBoardIs(BoardManager.Board.mainMenu))
			Open();
	}

	public void Open()
	{
		glowGreen.enabled = true;
	}

	public void Close()
	{
		glowGreen.enabled = false;
	}
}
