/*
 * Fades a gradient sprite's top and bottom shader colours in and out in response to game and level
 * events. Awake caches the renderer's material and subscribes to the events, and OnDestroy
 * unsubscribes. ShowDimmer and HideDimmer start ShowHideCor only when the show flag differs from
 * the request, and colour changes replay the current state with the new colours.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GradientMaskController : MonoBehaviour
{
    private string colorTopName = "_ColorTop";
    private string colorBottomName = "_ColorBot";

    public FallingBallColorManager colorManager;
    private Material mat;

    private SpriteRenderer rend;
    private bool show = true;

    void Awake()
    {
        //Pobierz wszystkie GUI Text
        List<Text> texts = UnityProxy.FindComponents<Text>(gameObject);
        //Mozesz podac wszystkie
        if (texts != null)
            LanguageHelper.AddonTMPUGUI(texts);

        rend = GetComponent<SpriteRenderer>();
        // Renderer.material gives this renderer its own material instance, so setting colours here
        // leaves other sprites unchanged.
        mat = rend.material;

        GameManager.Instance.OnGameWin += HandleLevelWin;
        GameManager.Instance.OnGameRun += HandleLevelRun;
        LevelManager.Instance.OnLevelLoadIsDone += HandleLevelLoadIsDone;
        colorManager.OnColorChange += HandleColorChange;
        GameManager.Instance.OnGameRestart += HandleLevelRestart;
    }

    void OnDestroy()
    {
        // The managers are checked for null because during teardown they may already be destroyed,
        // and the lazy Instance lookup would then find nothing.
        if (GameManager.Instance != null) {
            GameManager.Instance.OnGameWin -= HandleLevelWin;
            GameManager.Instance.OnGameRun -= HandleLevelRun;
            GameManager.Instance.OnGameRestart -= HandleLevelRestart;
        }
        if (LevelManager.Instance != null) {
            LevelManager.Instance.OnLevelLoadIsDone -= HandleLevelLoadIsDone;
        }
        colorManager.OnColorChange -= HandleColorChange;
    }

    /// <summary>
    /// Replays the current state so the fade picks up the new gradient colours; the flag is
    /// flipped first, so the call passes its guard.
    /// </summary>
    void HandleColorChange()
    {
        if (show)
        {
            show = false;
            ShowDimmer();
        } else
        {

            show = true;
            HideDimmer();
        }
    }

    void HandleLevelRun()
    {
        HideDimmer();
    }


    void HandleLevelWin()
    {
      
    }


    void HandleLevelRestart()
    {
        ShowDimmer();
    }


    void HandleLevelLoadIsDone()
    {
        // Only when StartOfNewLevelWithChunk0 is true does a finished load clear the dimmer; other
        // loads keep the current state.
        if (LevelManager.Instance.StartOfNewLevelWithChunk0()) {
            HideDimmer();
        }
    }

    public void ShowDimmer()
    {
        if (!show)
        {
            // Any running fade is cancelled so two fades never compete for the material.
            StopAllCoroutines();
            StartCoroutine(ShowHideCor(true));
        } 
    }

    private void HideDimmer()
    {
        if (show)
        {
            StopAllCoroutines();
            StartCoroutine(ShowHideCor(false));
        } 
    }
    

    IEnumerator ShowHideCor(bool showUp)
    {
        // The flag flips at the start, so a repeated Show or Hide during the fade is ignored.
        show = showUp;
        Color colorTop = colorManager.CurrentColorSettings.gradientUp;
        Color colorBottom = colorManager.CurrentColorSettings.gradientDown;

        Color destColorUp = colorTop;
        Color destColorDown = colorBottom;

        if (showUp)
        {
            colorTop.a = 0f;
            colorBottom.a = 0f;
            rend.enabled = true;
        }
        else
        {
            destColorUp.a = 0f;
            destColorDown.a = 0f;
        }
        float factor = 0f;
        float speed = 2;

        // Uses unscaled time, so the fade also runs while the game is paused. At speed 2 it takes
        // about 0.5 s, and Lerp clamps the final step where factor overshoots 1.
        do
        {
            factor += Time.unscaledDeltaTime * speed;

            mat.SetColor(colorTopName, Color.Lerp(colorTop, destColorUp, factor));
            mat.SetColor(colorBottomName, Color.Lerp(colorBottom, destColorDown, factor));

            yield return null;
        }
        while (factor < 1);

        // The renderer is switched off only after a hide fully finishes; a show turned it on at
        // the start.
        if (showUp == false)
        {
            rend.enabled = false;
        }
    }
}
