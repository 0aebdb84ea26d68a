using UnityEngine;

/// <summary>
/// Shakes camTransform around the position it had when enabled. Set isEnable to start a shake; it
/// turns itself off when shakeDuration runs out.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public bool isEnable;

    // Transform of the camera to shake. Grabs the gameObject's transform
    // if null.
    public Transform camTransform;

    // How long the object should shake for.
    public float shakeDuration;

    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    public float startingDuration = 0.2f;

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
        // The shake offsets from this position and restores it when done, so moving the camera
        // while shaking is overwritten.
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if(isEnable)
        {
            if (shakeDuration > 0)
            {
                camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
                shakeDuration -= Time.deltaTime * decreaseFactor;
            }
            else if (shakeDuration <= 0)
            {
                // Resets the duration so the next shake lasts startingDuration again. At
                // decreaseFactor 1 that is about 0.2 s.
                isEnable = false;
                shakeDuration = startingDuration;
                camTransform.localPosition = originalPos;
            }
        }
    }
}
