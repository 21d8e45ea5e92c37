using UnityEngine;

public class CameraShake : MonoBehaviour
{

    public Transform camTransform;

    // How long the object should shake for.
    public static float shakeDuration;

    // Amplitude of the shake. A larger value shakes the camera harder.
    public static float shakeAmount = 0.7f;

    public float decreaseFactor = 1f;

    Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        // Shakes around the position captured in OnEnable; both statics are shared by every
        // CameraShake.
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime * decreaseFactor;
        } //END IF

        // shakeAmount also decays every frame; once it reaches zero the camera snaps back. With
        // 0.7 and decreaseFactor 1 a shake lasts at most 0.7 s.
        if (shakeAmount > 0)
        {
            shakeAmount -= Time.deltaTime * decreaseFactor;
        } 
        else 
        {
            shakeAmount = 0f;
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;
        }

    } //END UPDATE
}
