/*
 * Drives the level flow. It keeps the current level number in ObscuredPrefs, loads the "Levels"
 * scene additively in a coroutine, and raises start, done, unload and next-chunk events. A fill
 * bar and pop-in indicators show progress through a level's chunks. Awake caches the indicator
 * transforms, starts loading the saved level and subscribes to GameManager's win event, which
 * opens the result screen after a short delay. NextChunk advances the chunk and then either
 * reports a win or raises OnLevelNextChunk.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {

	private static LevelManager instance;

	public static LevelManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<LevelManager> ();
			}
			return instance;
		}
	}


	public Action OnLevelLoadIsDone;
	public Action OnLevelLoadStarts;
	public Action OnLevelUnload;
    public Action OnLevelNextChunk;
    public Text levelTxt;
    public Image levelStepsFill;
    public GameObject[] chunkIndicators;
    private Transform[] chunkIndicatorsTrans;
    public Vector3 chunkIndicatorsTransScale1;
    public Transform fillTrans;
	public float[] levelStepsFillTriggers;
    public GameObject specialChunkIndicator;
    private Transform specialChunkIndicatorTrans;

	/// <summary>
	/// Every access reads or writes ObscuredPrefs, with level 0 as the default, so the value
	/// survives restarts.
	/// </summary>
	public static int currentLevelID {
		get{
            return ObscuredPrefs.GetInt("currentLevelID",0);
		}
		set{
            ObscuredPrefs.SetInt("currentLevelID",value);
		}
	}

	public static int currentLevelChunkID;

	bool allowToLoadNextLevel = true;
	GameObject[] levels;

	public bool setLevelAtStart;
	public int editorLevelStart;

	void Awake () {

		List<Text> lobjsText = UnityProxy.FindComponents<Text>(gameObject);
		if (lobjsText != null)
		{
			LanguageHelper.AddonTMPUGUI(lobjsText);       
		}
        chunkIndicatorsTrans = new Transform[chunkIndicators.Length];
        for (int i = 0; i < chunkIndicatorsTrans.Length; i++)
        {
            chunkIndicatorsTrans[i] = chunkIndicators[i].transform;
        }
        // Indicator 0's full scale becomes the target scale for all indicators, so chunkIndicators
        // needs at least one entry.
        chunkIndicatorsTransScale1 = chunkIndicatorsTrans[0].localScale;
        specialChunkIndicatorTrans = specialChunkIndicator.transform;
        
        LoadLevel(currentLevelID);

		GameManager.Instance.OnGameWin += HandleGameWin;
        
		// The coroutine started by LoadLevel waits on the scene load before it touches any
		// indicator, so this reset comes first.
		ResetChunkIndicators();

	}


	void HandleGameWin ()
	{
		StartCoroutine(GameWinCor());
	}

	IEnumerator GameWinCor()
	{
		yield return new WaitForSecondsRealtime(0.1f);
		int itemID = ShopManager.Instance.UnlockedNewItem();
		// -1 means nothing new was unlocked.
		if (itemID != -1)
		{
			ResultScreenController.Instance.InitNewItem(itemID);
		}
		ResultScreenController.Instance.Show();
	}


	public void AllowToLoadNextLevel(){
		allowToLoadNextLevel = true;
		BoardManager.Instance.ShowBoard(BoardManager.Board.gameplay);
	}

	public void LoadNextLevel(){
		if (isLevelLoaded) {
			UnloadLoadedLevel ();
		}

		LoadLevel (currentLevelID+1);
		
	}

	public void LoadLevel(int levelID)
    {
		// A call made during a load is dropped without changing currentLevelID.
		if (loadingLevel){
			return;
		}
        levelTxt.text ="关卡 " + (levelID + 1);

        currentLevelID = levelID;

        currentLevelChunkID = 0;

		StartCoroutine(LoadLevelAdditive());
	}

	public bool StartOfNewLevelWithChunk0(){
		return (currentLevelChunkID == 0);
	}

	bool isLevelLoaded;

	bool loadingLevel;
	bool dontStartLevelAutomatically = true;
	bool bypassFirst = true;
	public Vector3 vZero = Vector3.zero;
	IEnumerator LoadLevelAdditive ()
    {   
		if (!loadingLevel) 
        {         
			loadingLevel = true;
            
			if (currentLevelChunkID >= chunkIndicators.Length) {
				BonusEffectController.Instance.Show ();

			}
			if (StartOfNewLevelWithChunk0 ()) {
				GameManager.Instance.allowTapToDrive = true;
			}

			AsyncOperation asyncLoadLevel = SceneManager.LoadSceneAsync("Levels", LoadSceneMode.Additive);
			if(OnLevelLoadStarts!=null)
				OnLevelLoadStarts();
			while (!asyncLoadLevel.isDone) {
				yield return null;
			}

			

			yield return new WaitForSecondsRealtime(0.1f);
			loadingLevel = false;
			isLevelLoaded = true;
			if (OnLevelLoadIsDone!=null){
				OnLevelLoadIsDone();
			}
            yield return new WaitForSecondsRealtime(0.1f);
            
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
			yield return new WaitForSecondsRealtime(0.1f);
            
			// The first load leaves the board alone; every later load returns to the main menu
			// board.
			if (bypassFirst) {
				bypassFirst = false;
			} else {
				BoardManager.Instance.ShowBoard (BoardManager.Board.mainMenu);
                yield return new WaitForSecondsRealtime(0.1f);
			}
            
			if (StartOfNewLevelWithChunk0()) {
				GameManager.Instance.PrepareStartWithOneBall ();
			}
			// LevelStartRun is skipped after the first load and after each ReloadLevel; loads from
			// LoadNextLevel start the run directly.
			if (dontStartLevelAutomatically) {
				dontStartLevelAutomatically = false;
			} else {
				
				GameManager.Instance.LevelStartRun ();
			}
            
            
			// levelStepsFillTriggers needs an entry for this chunk id; ids at or past the
			// indicator count use the special indicator instead.
			levelStepsFill.fillAmount = levelStepsFillTriggers[currentLevelChunkID];
            Transform transToScale;

            if (currentLevelChunkID >= chunkIndicators.Length)
            {
                specialChunkIndicator.SetActive(true);
                transToScale=specialChunkIndicatorTrans;
            }else
            {                
                chunkIndicators[currentLevelChunkID].SetActive(true);
                transToScale = chunkIndicatorsTrans[currentLevelChunkID];
            }
            float factor = 0;
			float speed = 4;
            // Scales the indicator from zero to full in real time, taking about 0.25 s at speed 4;
            // Lerp clamps any overshoot of factor beyond 1.
            do
            {
             
                factor+=Time.unscaledDeltaTime*speed;

                transToScale.localScale = Vector3.Lerp(vZero, chunkIndicatorsTransScale1,factor);
                yield return null;
            } while (factor<1);
           

        }
    }


    public void ResetChunkIndicators()
    {
        levelStepsFill.fillAmount = 0;
        for (int i = 0; i < chunkIndicators.Length; i++)
        {
            chunkIndicators[i].SetActive(false);
        }
        for (int i = 0; i < chunkIndicatorsTrans.Length;i++)
        {
            chunkIndicatorsTrans[i].localScale = (vZero);
        }

        specialChunkIndicator.SetActive(false);
        specialChunkIndicatorTrans.localScale = (vZero);
    }

	public void SetNextChunkIndicator(){
		if (currentLevelChunkID < (levelStepsFillTriggers.Length - 1)) { // fix ошибки когда из-за бонус-кусочка 6-й индикатор некорректно ставил свое положение на шкалу в позицию, соответствующую 8-му индикатору.
			// Keeps currentLevelChunkID + 1 within levelStepsFillTriggers.
			StartCoroutine (SetNextChunkIndicatorCor (levelStepsFillTriggers[currentLevelChunkID+1]));
		}
	}

	/// <summary>
	/// Animates the fill from its current amount to targetFill over about 0.25 s of unscaled time.
	/// </summary>
	IEnumerator SetNextChunkIndicatorCor(float targetFill){
		float factor = 0;
		float speed = 4;
		float startFill = levelStepsFill.fillAmount;
		do
		{         
			
			factor+=Time.unscaledDeltaTime*speed;
			levelStepsFill.fillAmount = Mathf.Lerp(startFill, targetFill,factor);
			yield return null;
		} while (factor<1);
	}

	public void UnloadLoadedLevel()
    {
		if (isLevelLoaded) {
			// The unload is started but not awaited: isLevelLoaded clears at once, and
			// OnLevelUnload fires before the scene is gone.
			SceneManager.UnloadSceneAsync ("Levels");
            isLevelLoaded = false;
			System.GC.Collect ();
			Resources.UnloadUnusedAssets();
			if(OnLevelUnload!=null){
				OnLevelUnload();
			}
		}
	}

	public void ReloadLevel(){
		if (isLevelLoaded) {
			UnloadLoadedLevel ();
		}
		
		dontStartLevelAutomatically = true;
		ResetChunkIndicators ();
        LoadLevel(currentLevelID);
	}

	/// <summary>
	/// Chunk 3 counts as the bonus chunk.
	/// </summary>
	public static bool IsBonus(){
		return (currentLevelChunkID == 3);
	}

	public void NextChunk ()
    {
        // Example: moving from chunk 2 to 3 animates the indicator for id 3 and makes IsBonus
        // true; CarsCannon.LastChunk then decides between a win and the next-chunk event.
        currentLevelChunkID++;
        if (currentLevelChunkID < 4){
			StartCoroutine(UpdateChunkIndicatorsCor());
		}
		if (CarsCannon.Instance.LastChunk ()) {
			
			GameManager.Instance.GameWin ();
		} else {
			if(OnLevelNextChunk!=null){
				OnLevelNextChunk();
			}
		}

		

	}

	IEnumerator UpdateChunkIndicatorsCor()
	{
		levelStepsFill.fillAmount = levelStepsFillTriggers[currentLevelChunkID];
        Transform transToScale;

        if (currentLevelChunkID >= chunkIndicators.Length)
        {
            specialChunkIndicator.SetActive(true);
            transToScale = specialChunkIndicatorTrans;
        }
        else
        {
            chunkIndicators[currentLevelChunkID].SetActive(true);
            transToScale= chunkIndicatorsTrans[currentLevelChunkID];
        }

        float factor = 0;
        float speed = 4;
        do
        {

            factor += Time.unscaledDeltaTime * speed;

            transToScale.localScale = Vector3.Lerp(vZero, chunkIndicatorsTransScale1, factor);
            yield return null;
        } while (factor < 1);
    }






}
