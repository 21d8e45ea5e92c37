/*
 * Slides a UI RectTransform between a shown local position and a hidden one just past the canvas
 * edge, and switches a button, related image animations and related GameObjects along with it.
 * Awake records the current local position as the shown position and derives the hidden one. Show,
 * Hide and their immediate forms set the target flag, stamp the start time and enable the
 * component. Update then moves toward the target each frame until it is within 0.03 units, snaps,
 * disables itself and, after showing, makes the button interactable again. With
 * useOppositeExitDirection the element enters from one side and leaves toward the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiRectAnim : MonoBehaviour ,IShowable {
	public enum AnimDirection {
        up = 0,
        down = 1,
        right = 2,
        left = 3,
        custom
    }

	public AnimDirection oppositeDirection {
        get {
            switch (myDirection) {
                case AnimDirection.up:
                    return AnimDirection.down;
                case AnimDirection.down:
                    return AnimDirection.up;
                case AnimDirection.left:
                    return AnimDirection.right;
                case AnimDirection.right:
                    return AnimDirection.left;
                default:
                    return myDirection;
            }
        }
    }


    public AnimDirection myDirection;
    /// <summary>
    /// When set, the exit slide targets oppositeHidePosLocal, and Show first jumps back to
    /// hidePosLocal so the element enters from myDirection's side.
    /// </summary>
    public bool useOppositeExitDirection;
    public Vector2 hideOrDeltaPos;
    public bool hideImmediatelyAtAwake;	   //при первом запуске
    public bool showShowAnimAtAwake;
    public bool disableObjectOnHide;
    public Vector3 showPosLocal;
    public Vector3 hidePosLocal;
	private Vector3 showPos;
	private Vector3 hidePos;
	public bool show = false;
	private RectTransform trans;
    private RectTransform canvasRect;
    /// <summary>
    /// Multiplies the real seconds since Show or Hide to give the Lerp fraction; at 0.5 the
    /// fraction reaches 1 after 2 seconds, and the element lands on its target.
    /// </summary>
    public float speed = 0.5f;
	private float startTime;
    private float elapsedTime;

	[HideInInspector]
    public bool dontChangeButton;
	private Button myButton;
	/// <summary>
	/// Extra margin, as a fraction of size, added to the half canvas and half element sizes when
	/// the hidden offset is computed.
	/// </summary>
	public float zakladka = 0.01f;
	public GuiImageAnim[] relatedImageAnims;				//связанные анимации картинок
	public GameObject[] relatedGameObjects;					//связанные гейм объекты
	public bool awaked = false;
	/// <summary>
	/// Makes the first Show start from the hidden position even if show was ticked in the
	/// inspector.
	/// </summary>
	private bool fixFirstShow = true;
	private Vector3 oppositeHidePos;
	private Vector3 oppositeHidePosLocal;

	private void Awake() {
		// Show, Hide and ShowImmediately call Awake themselves when Unity has not run it yet, so a
		// repeat call must do nothing.
		if (awaked) {
			return;
		}
		myButton = GetComponent<Button>();
        Canvas canvas=GetComponentInParent<Canvas>();
        // With no canvas there is no size to offset by, so the object is switched off; awaked
        // stays false, so a later Show or Hide retries Awake.
        if (canvas == null)
        {
            gameObject.SetActive(false);
            Debug.LogError("canvas==null "+name);
            return;
        }
        canvasRect = canvas.GetComponent<RectTransform>();
        awaked = true;
		trans = GetComponent<RectTransform>();
        showPosLocal = trans.localPosition;
     

		hidePos = showPosLocal+(Vector3)hideOrDeltaPos;

        hidePos.z = showPosLocal.z;

		if (showShowAnimAtAwake) {
			UpdateHidePos ();
			trans.localPosition = hidePos;
			Show ();
		}
        hidePosLocal = hidePos;

        // If the entrance animation also started above, this overrides it: show ends false at the
        // hidden position, and the next Update only confirms arrival.
        if (hideImmediatelyAtAwake) {
			UpdateHidePos ();
			show = false;
			trans.localPosition = hidePosLocal;
			if (disableObjectOnHide) {
				gameObject.SetActive(false);
			}
		}
		// Starts idle, unless the entrance animation began above; Show or Hide re-enable the
		// component to drive Update.
		if (!showShowAnimAtAwake)
			enabled = false;
	}

    /// <summary>
    /// Sets the offset so the element clears the canvas: half the canvas plus half the element
    /// along the direction, each scaled by 0.5 + zakladka. Example: canvas height 1920, element
    /// 200, zakladka 0.01, up gives 979.2 + 102 = 1081.2. Custom returns early and keeps the
    /// current offset and positions.
    /// </summary>
    private void UpdateHidePos()
    {
        if (myDirection == AnimDirection.custom)
        {
            return;
        }

        hideOrDeltaPos.x = 0;
        hideOrDeltaPos.y = 0;
        switch (myDirection)
        {
            case AnimDirection.up:
                hideOrDeltaPos.y = canvasRect.rect.height*(0.5f + zakladka) + trans.rect.height*(0.5f + zakladka);
                break;
			case AnimDirection.down:
				hideOrDeltaPos.y = -canvasRect.rect.height*(0.5f + zakladka) - trans.rect.height*(0.5f + zakladka);
				break;
            case AnimDirection.left:
				hideOrDeltaPos.x = -canvasRect.rect.width*(0.5f + zakladka) - trans.rect.width*(0.5f + zakladka);
				break;
			case AnimDirection.right:
				hideOrDeltaPos.x = canvasRect.rect.width*(0.5f + zakladka) + trans.rect.width*(0.5f + zakladka);
				break;
        }
        hidePos = showPosLocal + (Vector3)hideOrDeltaPos;
        hidePosLocal = hidePos;
        // Same distance on the other side of the shown position; it is only used as the exit
        // target.
        if (useOppositeExitDirection)
        {
            Vector2 oppositeDelta = Vector2.zero;
            switch (myDirection)
            {
                case AnimDirection.down:
                    oppositeDelta.y = canvasRect.rect.height*(0.5f + zakladka) + trans.rect.height*(0.5f + zakladka);
                    break;
                case AnimDirection.up:
                    oppositeDelta.y = -canvasRect.rect.height*(0.5f + zakladka) - trans.rect.height*(0.5f + zakladka);
                    break;
                case AnimDirection.right:
                    oppositeDelta.x = -canvasRect.rect.width*(0.5f + zakladka) - trans.rect.width*(0.5f + zakladka);
                    break;
                case AnimDirection.left:
                    oppositeDelta.x = canvasRect.rect.width*(0.5f + zakladka) + trans.rect.width*(0.5f + zakladka);
                    break;
            }
            oppositeHidePos = showPosLocal + (Vector3) oppositeDelta;
            oppositeHidePosLocal = oppositeHidePos;
        }
    }

	/// <summary>
	/// Runs Hide for its side effects, then cancels the slide by jumping to hidePosLocal and
	/// disabling the component, even when useOppositeExitDirection is set.
	/// </summary>
	public void HideImmediately(){
		if (myButton != null && !dontChangeButton) {
			myButton.interactable = false;
		}
		Hide();
		trans.localPosition = hidePosLocal;
		enabled = false;
		if (disableObjectOnHide) {
			gameObject.SetActive(false);
		}
		//связанные анимации картинок
		if (relatedImageAnims != null) {
			for (int i = 0; i < relatedImageAnims.Length; i++) {
				relatedImageAnims [i].Hide ();
			}
		}
		//связанные гейм объекты
		if (relatedGameObjects != null) {
			for (int i = 0; i < relatedGameObjects.Length; i++) {
				relatedGameObjects [i].SetActive (false);
			}
		}
		
	}

    public void SetShowPosition(Vector3 pos)
    {
        if (awaked)
        {
            showPosLocal = pos;
        }
    }

    /// <summary>
    /// Before Awake only the transform moves, and Awake then takes the moved position as the shown
    /// one.
    /// </summary>
    public void EditPositions(Vector3 del)
    {
        if (awaked)
        {
            showPosLocal += del;
            hidePosLocal += del;
        }
        transform.Translate(del);
    }

    public void EditHideDeltaPosition(Vector2 del)
    {
        hideOrDeltaPos += del;    
        hidePosLocal += (Vector3)del;    
    }

    public void Show(System.Action onComplete=null){
		if (!awaked) {
			Awake ();
		}
		// Jumps to the freshly computed hidden position and clears show, so the guard below cannot
		// skip the first slide-in.
		if (fixFirstShow) {
			fixFirstShow = false;
			UpdateHidePos ();
			show = false;
			trans.localPosition = hidePos;
		}

		if (show) {
			return;
		}
		// After an opposite-side exit the element sits at oppositeHidePosLocal, so it moves back
		// to the entry side before sliding in.
		if (useOppositeExitDirection) {
			trans.localPosition = hidePosLocal;
		}

		if (myButton != null && !dontChangeButton) {
			myButton.interactable = false;
		}
		// Real time keeps the slide running when Time.timeScale is zero.
		startTime = Time.realtimeSinceStartup;
		show = true;
		enabled = true;
		if (disableObjectOnHide) {
			gameObject.SetActive(true);
		}
		//связанные анимации картинок
		if (relatedImageAnims != null) {
			for (int i = 0; i < relatedImageAnims.Length; i++) {
				relatedImageAnims [i].Show ();
			}
		}
		//связанные гейм объекты
		if (relatedGameObjects != null) {
			for (int i = 0; i < relatedGameObjects.Length; i++) {
				relatedGameObjects [i].SetActive (true);
			}
		}
        // The callback fires now, as the slide starts, not when the element arrives.
        if (onComplete != null)
        {
            onComplete();
        }
	}


	/// <summary>
	/// Sets the position without enabling the component; fixFirstShow stays set, so a later Show
	/// still resets to hidden and slides in again.
	/// </summary>
	public void ShowImmediately(){
		if (!awaked) {
			Awake ();
		}
		if (myButton!=null&&!dontChangeButton) {
			myButton.interactable = true;
		}
		show = true;
		trans.localPosition = showPosLocal;
		if (disableObjectOnHide) {
			gameObject.SetActive(true);
		}
		//связанные анимации картинок
		if (relatedImageAnims != null) {
			for (int i = 0; i < relatedImageAnims.Length; i++) {
				relatedImageAnims [i].Show ();
			}
		}
		//связанные гейм объекты
		if (relatedGameObjects != null) {
			for (int i = 0; i < relatedGameObjects.Length; i++) {
				relatedGameObjects [i].SetActive (true);
			}
		}
	}


    public void Hide(System.Action onComplete=null)
    {
        if (!awaked)
        {
            Awake();
        }
		//связанные анимации картинок
		if (relatedImageAnims != null) {
			for (int i = 0; i < relatedImageAnims.Length; i++) {
				relatedImageAnims [i].Hide ();
			}
		}
		//связанные гейм объекты
		if (relatedGameObjects != null) {
			for (int i = 0; i < relatedGameObjects.Length; i++) {
				relatedGameObjects [i].SetActive (false);
			}
		}
		
		if (myButton!=null && !dontChangeButton) {
			myButton.interactable = false;
		}
        // Recomputed on every Hide, so changes in canvas or element size are picked up.
        UpdateHidePos();

		startTime = Time.realtimeSinceStartup;
		show = false;
		enabled = true;
        if (onComplete != null)
        {
            onComplete();
        }

	}

	/// <summary>
	/// Each frame moves a fraction elapsedTime×speed of the remaining distance, so the steps grow
	/// over time; once that fraction reaches 1, Lerp lands exactly on the target and the next frame
	/// takes the snap branch.
	/// </summary>
	void Update(){
        elapsedTime = Time.realtimeSinceStartup - startTime;
        if (show){
			if ((Vector3.Distance(trans.localPosition, showPosLocal) > 0.03f)){
                trans.localPosition = Vector3.Lerp(trans.localPosition, showPosLocal, elapsedTime*speed);
			}else{
				trans.localPosition = showPosLocal;
				enabled = false;
				if (myButton != null && !dontChangeButton) {
                    // A button with this exact name takes its state from
                    // PluginsBinding.Instance.IsVideoAvailable instead of always becoming
                    // interactable.
                    if (myButton.name == "Button WatchAd")
                        myButton.interactable = PluginsBinding.Instance.IsVideoAvailable( PluginsBinding.BonusType.none);
                    else
                        myButton.interactable = true;
				}
			}
		}else{
            if (useOppositeExitDirection)
            {
                if ((Vector3.Distance(trans.localPosition, oppositeHidePosLocal) > 0.03f))
                {
                    trans.localPosition = Vector3.Lerp(trans.localPosition, oppositeHidePosLocal, elapsedTime * speed);
                }
                else
                {
                    trans.localPosition = oppositeHidePosLocal;
                    enabled = false;
                    // Deactivation waits until arrival, so the object stays visible for the whole
                    // exit slide.
                    if (disableObjectOnHide)
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if ((Vector3.Distance(trans.localPosition, hidePosLocal) > 0.03f))
                {
                    trans.localPosition = Vector3.Lerp(trans.localPosition, hidePosLocal, elapsedTime * speed);
                }
                else
                {
                    trans.localPosition = hidePosLocal;
                    enabled = false;
                    if (disableObjectOnHide)
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
		}
	}



}
