/*
 * Chooses a color set for the current level, writes its two gradient colors into the background
 * material and derives fog colors from them. The instance is found lazily by a scene search. The
 * color index is refreshed on Start and after every level load, and OnColorChange fires only when
 * that index differs from the previous one.
 */
using UnityEngine;
using UnityEngine.UI;

public class FallingBallColorManager : MonoBehaviour {

	private static FallingBallColorManager instance = null;

	private int currentColorSettingsID = -1;
	private int lastColorSettingsID = -1;

	[System.Serializable]
	public class ColorSettings {
		public Color gradientUp;
		public Color gradientDown;
	}

	public Material bgGradientMaterial;

	public ColorSettings[] colors;

	public static FallingBallColorManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(FallingBallColorManager)) as FallingBallColorManager;

				if (instance == null)
					Debug.LogError ("[GalmeLor] FallingBallColorManager not found!");
			}

			return instance;
		}
	}

	public System.Action OnColorChange = null;

	/// <summary>
	/// Wraps the level ID over the array, so level 7 with five sets uses set 2. The ID must be
	/// non-negative and colors must not be empty.
	/// </summary>
	public ColorSettings CurrentColorSettings {
		get {
			return colors[currentColorSettingsID % colors.Length];
		}
	}
	
	// Use this for initialization
	void Start () {
		var textComponents = UnityProxy.FindComponents<Text> (this.gameObject);
		if (textComponents != null) {
			LanguageHelper.AddonTMPUGUI (textComponents);
		}
		
		currentColorSettingsID = LevelManager.currentLevelID;
		UpdateColors ();

		LevelManager.Instance.OnLevelLoadIsDone += HandleLevelLoadIsDone;
	}

	void OnDestroy() {
		if (LevelManager.Instance != null) {
			LevelManager.Instance.OnLevelLoadIsDone -= HandleLevelLoadIsDone;
		}
	}

	private void HandleLevelLoadIsDone () {
		currentColorSettingsID = LevelManager.currentLevelID;
		UpdateColors ();
	}
	
	private void UpdateColors () {
		if (lastColorSettingsID != currentColorSettingsID) {
			if (OnColorChange != null) {
				OnColorChange ();
			}
		}
		lastColorSettingsID = currentColorSettingsID;

		bgGradientMaterial.SetColor ("_ColorTop", CurrentColorSettings.gradientUp);
		bgGradientMaterial.SetColor ("_ColorBot", CurrentColorSettings.gradientDown);
	}

	public Color FogColorMainMenu() {
		// The color is 58% of the way from the bottom color to the top color; the gameplay fog
		// uses 87%.
		return Color.Lerp (CurrentColorSettings.gradientDown, CurrentColorSettings.gradientUp, 0.58f);
	}

	public Color FogColorGameplay() {
		return Color.Lerp (CurrentColorSettings.gradientDown, CurrentColorSettings.gradientUp, 0.87f);
	}
}
