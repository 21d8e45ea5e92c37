/*
 * Sweeps the first child from pos0 to pos1: a coroutine waits interval seconds, then raises factor
 * from 0 past 1 at speed per second, and Update places the child by factor.
 */
using UnityEngine;
using System.Collections;

public class ButtonShine : MonoBehaviour
{
    public Vector3 pos0;
    public Vector3 pos1;

    public float interval = 2f;
    public float speed = 1.75f;

    private Transform trans;
    private float factor;

    void Awake()
    {
        trans = transform.GetChild(0);
    }

    void OnEnable()
    {
        factor = 0;
        // factor 0 parks the child at pos0 until the first sweep; Lerp clamps any overshoot above
        // 1 to pos1.
        StartCoroutine("ShineCor");
    }

    void OnDisable()
    {
        StopCoroutine("ShineCor");
        factor = 1;
    }

    IEnumerator ShineCor()
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);
            factor = 0;
            do
            {
                factor += Time.deltaTime * speed;
                yield return null;
            }
            while (factor < 1f);
        }
    }

    void Update()
    {
        trans.localPosition = Vector3.Lerp(pos0, pos1, factor);
    }
}
