/*
 * Pulses a UI Text between full white and minAlpha transparency, stepping with unscaled time so
 * Time.timeScale does not affect it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapToPlayAnim : MonoBehaviour
{
    Text text;
    public float minAlpha = 0.33f;
    public float speed = 1.0f;
    Color c0, c1;
    float factor;
    float targetFactor;

    void Start()
    {
        text = GetComponent<Text>();
        c1 = Color.white;
        c0 = c1;
        c0.a = minAlpha;
        text.color = c1;
    }

    void Update()
    {
        // MoveTowards lands exactly on its target, so exact equality is reliable; both start at 0,
        // so the first frame targets 1.
        if (factor == targetFactor)
        {
            if (targetFactor == 1.0f)
            {
                targetFactor = 0.0f;
            }
            else
            {
                targetFactor = 1.0f;
            }


        }

        factor = Mathf.MoveTowards(factor, targetFactor, Time.unscaledDeltaTime * speed);
        text.color = Color.Lerp(c0, c1, factor);
    }
}
