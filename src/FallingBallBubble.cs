/*
 * Shows a bubble in a normal or a marked look by swapping two child objects, reverting to normal
 * shortly after the last Mark. Mark enables the component so Update can time the revert, and
 * Unmark disables it again. Disable locks in the marked look, turns off the collider and moves the
 * marked mesh along z before deactivating the bubble.
 */
using UnityEngine;
using System.Collections;

[SelectionBase]
public class FallingBallBubble : MonoBehaviour
{
    const float BACK_IN_COLOR_TIME = 0.166f;

    Collider2D collider;
    Transform mainMeshToDisableTrans;
    public GameObject mainMeshObject;
    public GameObject mainMeshToDisableObject;

    public bool IsMarked
    {
        get
        {
            return mainMeshToDisableObject.activeSelf;
        }
    }

    float unmarkTime;

    bool disabled;

    void Awake()
    {
        if (mainMeshToDisableObject == null)
        {
            // Without inspector references, the third child is taken as the marked mesh and the
            // second as the normal one.
            mainMeshToDisableObject = transform.GetChild(2).gameObject;
        }

        if (mainMeshObject == null) {
            mainMeshObject = transform.GetChild(1).gameObject;
        }

        mainMeshToDisableTrans = mainMeshToDisableObject.transform;
        collider = GetComponent<Collider2D>();
        Unmark();
    }

    public void Mark()
    {
        mainMeshToDisableObject.SetActive(true);
        mainMeshObject.SetActive(false);
        // Each Mark pushes the revert to 0.166 seconds after the current time.
        unmarkTime = Time.time + BACK_IN_COLOR_TIME;
        enabled = true;
    }

    public void Unmark(bool hard = false)
    {
        // Once the bubble is disabled, Unmark leaves the marked look in place.
        if (!disabled)
        {
			mainMeshToDisableObject.SetActive(false);
			mainMeshObject.SetActive(true);
			enabled = false;    
        }
    }

    void Update()
    {
        if (Time.time > unmarkTime)
            Unmark();
    }

    public void Disable()
    {

        if (!disabled)
        {
            if (!IsMarked)
                Mark();
            disabled = true;

            StartCoroutine("DisableCor");
        }
    }

    IEnumerator DisableCor()
    {
        collider.enabled = false;

        float factor = 0;
        float speed = 4;

        // Speed falls from 4 by 9 per second until it drops below 0.66, so factor reaches 1 after
        // about 0.6 seconds at smooth frame rates, and then the bubble is hidden.
        do
        {
            mainMeshToDisableTrans.Translate(0, 0, 80 * Time.deltaTime);
            yield return null;

            factor += speed * Time.deltaTime;
            if (speed > 0.66f)
                speed -= 9 * Time.deltaTime;
        }
        while (factor < 1.0f);
        
        gameObject.SetActive(false);
    }
}
