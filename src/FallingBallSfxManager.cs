/*
 * Plays one-shot game sound effects through one AudioSource per clip and stores an on/off setting
 * in PlayerPrefs. Start builds the sources, so PlaySound works only after Start has run. The
 * ClipType value is used directly as the index into those sources. SwitchSoundEnabled flips the
 * setting, and UpdateSfxObject then shows the matching on or off indicator objects.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class FallingBallSfxManager : MonoBehaviour
{
    private static FallingBallSfxManager instance;
    /// <summary>
    /// Found lazily with FindObjectOfType on first access and cached; it is null if none is in the
    /// scene.
    /// </summary>
    public static FallingBallSfxManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<FallingBallSfxManager>();
            }
            return instance;
        }
    }

    //Typ
    public enum ClipType
    {
        scoreUp,
        switchSound,
        loose,
        fireworks1,
        fireworks2,
        fireworks3,
        trainHorn1,
        trainHorn2,
        trainHorn3,
        carDrift,
        explosion,
        shootCar,
        levelWin,
        coin,
        lotteryBlink,
        dailyBonusReward,
    }
    /// <summary>
    /// Must be in the same order as ClipType, since Start pairs clips[i] with source i and
    /// PlaySound indexes by the enum value; for example, explosion plays clips[10].
    /// </summary>
    public AudioClip[] clips;
    private AudioSource[] audioSources;

    bool sfxEnabled
    {
        get
        {
            // A missing key counts as enabled, and any stored value other than 1 counts as
            // disabled.
            return PlayerPrefs.GetInt("sfxEnabled", 1) == 1 ? true : false;
        }
        set {
            if (value)
            {
                PlayerPrefs.SetInt("sfxEnabled", 1);
            } else
            {
                PlayerPrefs.SetInt("sfxEnabled", 0);
            }
        }
    }

    public GameObject[] sfxOnGameObject;
    public GameObject[] sfxOffGameObject;


    private void Start()
    {
        //Pobierz wszystkie GUI Text
        List<Text> texts = UnityProxy.FindComponents<Text>(gameObject);
        //Mozesz podac wszystkie
        if (texts != null)
            LanguageHelper.AddonTMPUGUI(texts);

        audioSources = new AudioSource[clips.Length];

        for (int i = 0; i < clips.Length; i++)
        {
            audioSources[i] = gameObject.AddComponent<AudioSource>();
            audioSources[i].clip = clips[i];
        }

        UpdateSfxObject();
    }

    public void PlaySound(ClipType clip)
    {
        if (sfxEnabled)
        {
            // Volume and pitch are reset because the other overload may have left custom values on
            // this shared source.
            audioSources[(int)clip].volume = 1;
            audioSources[(int)clip].pitch = 1;
            audioSources[(int)clip].Play();
        }
    }

    public void PlaySound(ClipType clip, float volume = 1f, float pitch = 1f)
    {
        if (sfxEnabled) {
            audioSources[(int)clip].volume = volume;
            audioSources[(int)clip].pitch = pitch;
            audioSources[(int)clip].Play();
        }
    }

    public void SwitchSoundEnabled()
    {

        // The click plays before the toggle, so it is heard when turning sound off but is silent
        // when turning it on.
        PlaySound(ClipType.switchSound);
        sfxEnabled = !sfxEnabled;
        UpdateSfxObject();
    }

    private void UpdateSfxObject()
    {
        for (int i = 0; i < sfxOnGameObject.Length; i++)
        {
            sfxOnGameObject[i].SetActive(sfxEnabled);
        }

        for (int i = 0; i < sfxOffGameObject.Length; i++)
        {
            sfxOffGameObject[i].SetActive(!sfxEnabled);
        }
    }


}
