/*
 * Animates a loading label by appending each entry of suffixes to txt in turn, wrapping back to
 * the first, every changeInterval seconds of scaled game time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingTxtAnim : MonoBehaviour {


	Text text;

	public float changeInterval = 0.25f;

	public string txt;
	public string[] suffixes;

	int currentSuffixIndex;
	float nextChangeTime;
	// Use this for initialization
	void Start () {
		List<Text> lobjsText = UnityProxy.FindComponents<Text>(gameObject);
		if (lobjsText != null)
		{
			LanguageHelper.AddonTMPUGUI(lobjsText);       
		}

		text = GetComponent<Text>();
		// ChangeText replaces this placeholder straight away and needs at least one suffix.
		text.text = "加载中";
		ChangeText ();
	}
	
	// Update is called once per frame
	void Update () {
		if (nextChangeTime < Time.time) {
			ChangeText ();
		}
	}

	void ChangeText(){
		text.text = txt + suffixes [currentSuffixIndex];
		currentSuffixIndex++;
		if (currentSuffixIndex >= suffixes.Length) {
			currentSuffixIndex = 0;
		}
		nextChangeTime = Time.time + changeInterval;
	}
}
