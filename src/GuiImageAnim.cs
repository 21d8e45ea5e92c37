/*
 * Fades a UI Image, along with an optional Button's interactivity, between its original colour and
 * a fully transparent copy. The component stays disabled except while a fade is running, so Update
 * runs only then. Show and Hide start a fade, while ShowWithoutAnim and HideImmediately switch at
 * once. Each public method forces Awake first, so it can be used before Unity has woken the
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiImageAnim : MonoBehaviour
{
    public bool hideImmediatelyAtAwake;
    public bool disableObjectOnHide;
    public bool show;
    public float speed = 0.5f;
    public float zakladka = 0.01f;

    float startTime;
    float elapsedTime;

    Image image;
    Button button;

    Color showColor;
    Color hideColor;

    bool awaked;

    void Awake()
    {
        // Guard so that setup runs only once, whether Awake is called by the public methods or by
        // Unity.
        if (awaked)
            return;

        image = GetComponent<Image>();
        button = GetComponent<Button>();

        awaked = true;

        showColor = image.color;
        hideColor = showColor;
        // The hidden colour is the shown colour with alpha 0, so only opacity changes during a
        // fade.
        hideColor.a = 0;

        if (hideImmediatelyAtAwake)
        {
            image.color = hideColor;
            if (button)
                button.interactable = false;
            enabled = false;
            if (disableObjectOnHide)
                gameObject.SetActive(false);
            image.enabled = false;
        }

        enabled = false;
    }

    public void SetColor(Color newShowColor)
    {
        if (!awaked)
            Awake();

        showColor = newShowColor;
        hideColor = showColor;
        hideColor.a = 0;

        // Applies at once to whichever state is current, without starting a fade.
        if (show)
            image.color = showColor;
        else
            image.color = hideColor;
    }

    public void Show()
    {
        if (!awaked)
            Awake();
        if (button)
            button.interactable = true;
        startTime = Time.realtimeSinceStartup;
        show = true;
        enabled = true;
        image.enabled = true;
        if (disableObjectOnHide)
            gameObject.SetActive(true);
    }
    public void ShowWithoutAnim()
    {
        if (!awaked)
            Awake();
        if (button)
            button.interactable = true;

        show = true;
        image.color = showColor;
        image.enabled = true;
        if (disableObjectOnHide)
            gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (!awaked)
            Awake();
        if (button)
            button.interactable = false;
        startTime = Time.realtimeSinceStartup;
        show = false;
        enabled = true;
    }

    public void HideImmediately()
    {
        if (!awaked)
            Awake();
        if (button)
            button.interactable = false;
        show = false;
        image.color = hideColor;
        image.enabled = false;
        enabled = false;
        if (disableObjectOnHide)
            gameObject.SetActive(false);
    }

    void Update()
    {
        // Measured in real time, so fades run even when the time scale is 0.
        elapsedTime = Time.realtimeSinceStartup - startTime;

        if (show)
        {
            if (Mathf.Abs(showColor.a-image.color.a) > 0.03f) //it is place after refresh
            {
                // The lerp factor grows with elapsed time; at speed 0.5 it reaches 1 after 2 s, so
                // a fade finishes by about then at the latest, once alpha is within 0.03 of the
                // target.
                image.color = Color.Lerp(image.color, showColor, elapsedTime * speed);
            }
            else
            {
                image.color = showColor;
                if (button)
                    button.interactable = true;
                enabled = false;
            }
        }
        else
        {
            if (Mathf.Abs(hideColor.a - image.color.a) > 0.03f) //it is place after refresh
            {
                image.color = Color.Lerp(image.color, hideColor, elapsedTime * speed);
            } else
            {
                // Reaching the hidden colour also disables the Image and, if disableObjectOnHide
                // is set, the whole GameObject.
                image.color = hideColor;
                image.enabled = false;
                if (button)
                    button.interactable = false;
                enabled = false;
                if (disableObjectOnHide)
                    gameObject.SetActive(false);
            }
        }
    }
}
