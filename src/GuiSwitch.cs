/*
 * Animates an on/off toggle. A 0–1 switchFactor drives the first child's position, size and
 * colour, the background colour and this object's scale, with size and scale shaped by
 * animScaleFactor. Enable, Disable and Switch set the target and enable the component, and Update
 * steps toward it and switches itself off at either end.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiSwitch : MonoBehaviour {

	public Color switchOnBgColor;
	public Color switchOnHandleColor;
	public Color switchOffBgColor;
	public Color switchOffHandleColor;

	private RectTransform handleRectTrans;
	private Transform handleTrans;
	private Transform trans;
	public Vector2 disablePos;
	public Vector2 enablePos;
	public Vector2 size0;
	public Vector2 size1;
	public Vector3 transScale0;
	public Vector3 transScale1;
	public AnimationCurve animScaleFactor;

	/// <summary>
	/// Scratch rect that carries the handle's position and size into the RectTransform.
	/// </summary>
	private Rect rect;
	private Image bgImage;
	private Image handleImage;
	private bool initialised;
	private float switchFactor;
	public bool switchEnabled;
	public float switchSpeed = 4f;

	/// <summary>
	/// Initialises lazily on the first Enable, Disable or Update and starts hard-off.
	/// </summary>
	private void Init(){
		trans = transform;
		handleTrans = transform.GetChild(0);
		handleRectTrans = handleTrans.GetComponent<RectTransform>();
		rect = handleRectTrans.rect;
		bgImage = GetComponent<Image>();
		handleImage = handleTrans.GetComponent<Image>();
		initialised = true;
		// Sets the off look at once, without waiting for a frame; switchFactor is still 0 here.
		Disable (true);

	}

	// Update is called once per frame
	void Update () {
		if (!initialised) {
			Init ();
		}
		if (switchEnabled) {
			// Uses unscaled time, so with switchSpeed 4 a full flip takes 0.25 s even while the
			// game is paused; on the last frame the factor may pass slightly beyond 0 or 1.
			switchFactor += Time.unscaledDeltaTime * switchSpeed;
			if (switchFactor >= 1) {
				enabled = false;
			}
		} else {
			switchFactor -= Time.unscaledDeltaTime * switchSpeed;
			if (switchFactor <= 0) {
				enabled = false;
			}
		}
		rect.position = Vector2.Lerp (disablePos, enablePos, switchFactor);
		rect.size = Vector2.Lerp (size0, size1, animScaleFactor.Evaluate(switchFactor));
		handleRectTrans.localPosition = rect.position;
		handleRectTrans.sizeDelta = rect.size;
		handleImage.color =Color.Lerp(switchOffHandleColor, switchOnHandleColor, switchFactor);
		bgImage.color = Color.Lerp(switchOffBgColor, switchOnBgColor, switchFactor);
		trans.localScale = Vector3.Lerp(transScale0, transScale1, animScaleFactor.Evaluate(switchFactor));
	}

	public void Enable(){
		if (!initialised) {
			Init ();
		}
		switchEnabled = true;
		enabled = true;
	}

	public void Disable(bool hard = false){
		if (!initialised) {
			Init ();
		}
		switchEnabled = false;
		// The hard path writes the off look directly and leaves the component as it is.
		if (hard) {
			rect.position = disablePos;
			rect.size = size0;
			handleRectTrans.localPosition = rect.position;
			handleRectTrans.sizeDelta = rect.size;
			handleImage.color =switchOffHandleColor;
			bgImage.color = switchOffBgColor;
			
		} else {
			enabled = true;
		}
	}

	public void Switch(){
		if (switchEnabled) {
			Disable ();
		} else {
			Enable ();
		}
	}

}
