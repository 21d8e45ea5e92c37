/*
 * Central game-state hub that tracks the running, won and lost flags, the list of live balls and
 * which ball is active, and announces each state change through the System.Action events. GameOver
 * and GameWin take effect only while neither flag is set, and the flags are cleared again on level
 * load, reload or continue. LevelStartRun starts play and shows the gameplay board, while load and
 * reload go through coroutines that first show the loading screen. Update either watches for a tap
 * to start from the main menu or, every half second, picks the active ball again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
    public bool DELETE_PREFS;

    private static GameManager instance;

    public System.Action OnGameOver;
    public System.Action OnGameWin;
    public System.Action OnGameRun;
    public System.Action OnGameRestart;
    public System.Action OnGameContinue;

    public System.Action OnStartTransitToAnotherPlatform;
    public System.Action OnEndTransitToAnotherPlatform;

    public bool gameIsRunning;
    public bool gameOver;
    public bool gameWin;

    public bool transitionToAnotherPlatform;

    public List<FallingBall> balls = new List<FallingBall>();
    FallingBall currentActiveBall;
    Vector3 gameOverPos;

    //Zmienna która mówi czy gracz musi tapnąć na ekran aby rozpocząć jazde sam pojazdem
    public bool allowTapToDrive;

    private float nextUpdateCurrentActiveBallTime;

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
    }


    /// <summary>
    /// Falls back to the first ball when no active ball is set or it has been destroyed (Unity's
    /// null check), and stays null when the list is empty.
    /// </summary>
    public FallingBall CurrentActiveBall
    {
        get
        {
            if (currentActiveBall == null && balls.Count > 0) {
                currentActiveBall = balls[0];
            }
            return currentActiveBall;
        }
    }


    void Awake()
    {
        // Makes play start at normal speed whatever time scale was set before, and caps rendering
        // at 60 fps.
        Time.timeScale = 1f;
        Application.targetFrameRate = 60;
    }

    void Start() {
        List<Text> texts = UnityProxy.FindComponents<Text>(gameObject);
        //Mozesz podac wszystkie
        if (texts != null)
            LanguageHelper.AddonTMPUGUI(texts);

        LevelManager.Instance.OnLevelLoadIsDone += HandleLevelLoadIsDone;
    }

    public void StartTransitToAnotherPlatform() {
        transitionToAnotherPlatform = true;
        
        if (OnStartTransitToAnotherPlatform != null)
            OnStartTransitToAnotherPlatform();
    }
    public void EndTransitToAnotherPlatform() {
        transitionToAnotherPlatform = false;

        if (OnEndTransitToAnotherPlatform != null)
            OnEndTransitToAnotherPlatform();
    }

    public void AddBall(FallingBall ball)
    {
        balls.Add(ball);

        // The first ball added becomes the active one; after that, only UpdateCurrentActiveBall
        // changes it.
        if (balls.Count == 1) {
            currentActiveBall = ball;
        }
    }

    public void RemoveBall(FallingBall ball)
    {
        balls.Remove(ball);
    }


    //Wykonuje się przy rozpoczeciu poziomu (balls[0] bedzie ta sama piłka)
    public void PrepareStartWithOneBall() {
        if (balls.Count > 1) {
            //Usunięcie wszystkich piłek poza pierwszą
            for (int i = balls.Count - 1; i > 0; i--)
            {
                Destroy(balls[i].gameObject);
                RemoveBall(balls[i]);
            }
        }

        if (balls.Count > 0 && balls[0].bigger)
        {
            balls[0].Bigger(false);
        }
    }

    public bool IsAnyBallInGame()
    {
        for (int i = 0; i < balls.Count; i++)
        {
            if (balls[i].IsInGame())
            {
                return true;
            }
        }
        return false;
    }

    public bool IsLastBallInGame()
    {
        int count = 0;

        for (int i = 0; i < balls.Count; i++)
        {
            if (balls[i].IsInGame())
            {
                count++;
            }
        }

        // True only when exactly one ball is in game; zero or several give false.
        return count == 1 ? true : false;
    }


    public void GameOver(Vector3 pos, FallingBall ball)
    {
    }


    public void GameOver() {
        Debug.Log("========gameWin: " + gameWin + " gameOver: " + gameOver);
        // Ignored once the round is already won or lost, so repeated calls play the sound and open
        // the continue popup only once.
        if (!gameWin && !gameOver)
        {
            gameIsRunning = false;
            gameOver = true;

            FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.loose);
            ParkIt.Vibration.PlayDefaultVibe();

            ContinueGameController.Instance.showCountDown = true;
            BoardManager.Instance.ShowBoard(BoardManager.Board.continueGamePopup);


            if (OnGameOver != null)
                OnGameOver();
        }
    }

  
    public void GameWin()
    {
        if (!gameWin && !gameOver)
        {
            gameIsRunning = false;
            gameWin = true;

            if (OnGameWin != null)
                OnGameWin();
        }
    }

    public void LoadNextLevel() {
        // Stopping by name first means a second call restarts the 0.75 s wait instead of loading
        // twice.
        StopCoroutine("LoadNextLevelCor");
        StartCoroutine("LoadNextLevelCor");
    }

    IEnumerator LoadNextLevelCor() {
        float time = 0.75f;

        BoardManager.Instance.ShowBoard(BoardManager.Board.loadingScreen);
        // This is a realtime wait, so it still elapses when the time scale is 0.
        yield return new WaitForSecondsRealtime(time);

        LevelManager.Instance.LoadNextLevel();
    }

    void HandleLevelLoadIsDone() {
        //Restart zmiennych
        gameOver = false;
        gameWin = false;
    }

    public void LevelStartRun() {
        // Coin and miss counters are cleared only when LevelManager reports
        // StartOfNewLevelWithChunk0.
        if (LevelManager.Instance.StartOfNewLevelWithChunk0()) {
            CurrencyManager.Instance.currentCoins = 0;
            CurrencyManager.Instance.currentMisses = 0;
        }

        gameIsRunning = true;
        Time.timeScale = 1f;
        BoardManager.Instance.ShowBoard(BoardManager.Board.gameplay);
        if (OnGameRun != null)
            OnGameRun();

    }

    public void ReloadLevelAfterGameOver(float delay = 0)
    {
        // Does nothing unless the continue popup is showing, and in this class only GameOver opens
        // it.
        if (BoardManager.Instance.CurrentBoardIs(BoardManager.Board.continueGamePopup)) {
            StartCoroutine(ReloadLevelAfterGameOverCor(delay));
        }
    }

    IEnumerator ReloadLevelAfterGameOverCor(float delay) {
        BoardManager.Instance.ShowBoard(BoardManager.Board.loadingScreen);
        yield return new WaitForSecondsRealtime(delay);
        gameOver = false;
        gameWin = false;

        LevelManager.Instance.ReloadLevel();

        if (OnGameRestart != null)
            OnGameRestart();
    }

   public void ContinueLevelAfterGameOver() {
        if (BoardManager.Instance.CurrentBoardIs(BoardManager.Board.continueGamePopup))
        {
            gameOver = false;
            gameWin = false;

            // OnGameContinue fires before LevelStartRun, so its handlers run ahead of those on
            // OnGameRun.
            if (OnGameContinue != null)
                OnGameContinue();

            LevelStartRun();
        }
    }


    void Update()
    {
        if (allowTapToDrive)
        {
            //Po kliknieciu
            if (Input.GetMouseButton(0) && BoardManager.Instance.CurrentBoardIs(BoardManager.Board.mainMenu))
            {
                // Input.mousePosition.y counts from the bottom. On a 1000-pixel-high screen, a
                // press at y 300–900 or below 200 starts the run, while 200–300 and the top 100
                // pixels are ignored.
                if ((Input.mousePosition.y < Screen.height * 0.9f && Input.mousePosition.y > Screen.height * 0.3f)
                    || Input.mousePosition.y < Screen.height * 0.2f) {
                    ButtonTapToPlay();
                }
            }
        }
        else
        {
            // Active-ball selection is skipped after a win and runs at most once every 0.5 s.
            if (!gameWin && nextUpdateCurrentActiveBallTime < Time.time)
            {
                nextUpdateCurrentActiveBallTime = Time.time + 0.5f;
                UpdateCurrentActiveBall();
            }
        }
    }

    //Przycisk do tapania zeby rozpoczac zjezdzanie SAM
    public void ButtonTapToPlay() {
        if (allowTapToDrive && BoardManager.Instance.CurrentBoardIs(BoardManager.Board.mainMenu))
        {
            ScenePrefabsManager manager = FindObjectOfType<ScenePrefabsManager>();

            //Tapnięcie możliwe dopiero gdy szlaban się otworzy
            if (manager.levelPlatforms[0].szlaban.glowGreen.enabled)
            {
                LevelStartRun();
            }
        }
    }

    private static float screenProportiesNormalizedFactor = -1f;
    public static float ScreenProportiesNormalizedFactor
    {
        get {
            // -1 marks the value as not yet computed; the real factor can never be -1 because the
            // ratio is always at least 1.
            if (screenProportiesNormalizedFactor == -1f) {
                int width = Screen.width;
                int height = Screen.height;

                if (width < height) {
                    width = height;
                    height = Screen.width;
                }

                // Divides the long side by the short side and maps the result so 4:3 gives 0 and
                // 16:9 gives 1; for example, 1920x1080 gives 2.25 * 1.777... - 3 = 1.
                screenProportiesNormalizedFactor = 2.25f * ((float)width / height) - 3f;
            }
            return screenProportiesNormalizedFactor;
        }
    }


    void UpdateCurrentActiveBall()
    {
        // With a single ball, the active one is left as is. Otherwise the lowest in-game ball
        // wins, or the highest when LevelManager.IsBonus() is true. If no ball is in game, the
        // previous choice stays.
        if (balls.Count > 1)
        {
            float minY = float.MaxValue;
            float maxY = float.MinValue;

            for (int i = 0; i < balls.Count; i++)
            {
                if (balls[i].IsInGame())
                {
                    float ballY = balls[i].trans.position.y;
                    if (LevelManager.IsBonus())
                    {
                        if (ballY > maxY) {
                            maxY = ballY;
                            currentActiveBall = balls[i];
                        }
                    }
                    else if (ballY < minY)
                    {
                        minY = ballY;
                        currentActiveBall = balls[i];
                    }
                }
            }
        }
    }

    public void ButtonShowShop()
    {
        ShopManager.Instance.Show();    
    }

    public void Button_NoAds()
    {
    }
}
