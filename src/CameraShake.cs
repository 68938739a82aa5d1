using UnityEngine;

/// <summary>
/// Shakes the camera around where it stands for a short time, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float shakeDuration = 0.5f;
    public float shakeAmount = 0.2f;

    float shakeTimeLeft;
    Vector3 originalPosition;

    public void ShakeCamera()
    {
        // A shake during a shake keeps the first resting place.
        if (shakeTimeLeft <= 0f)
        {
            originalPosition = transform.localPosition;
        }
        shakeTimeLeft = shakeDuration;
    }

    void Update()
    {
        if (shakeTimeLeft > 0f)
        {
            shakeTimeLeft -= Time.deltaTime;
            Vector3 offset = new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f);
            transform.localPosition = shakeTimeLeft > 0f ? originalPosition + offset : originalPosition;
        }
    }
}
