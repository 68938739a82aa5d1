/*
 * Paints a colour over the whole screen in OnGUI whenever its alpha is above zero. StartFade takes
 * the current colour as its start, and Update moves towards the target by elapsed time over
 * duration. SetScreenOverlayColor sets both colours at once, which ends any fade.
 */
using UnityEngine;

/// <summary>
/// Draws a colour over the whole screen and fades it to a target colour.
/// </summary>
public class CameraFade : MonoBehaviour
{
    public Color currentScreenOverlayColor = new Color(0f, 0f, 0f, 0f);
    Color targetScreenOverlayColor = new Color(0f, 0f, 0f, 0f);
    Color fadeStartColor;
    float fadeDuration;
    float fadeTime;

    public void SetScreenOverlayColor(Color color)
    {
        currentScreenOverlayColor = color;
        targetScreenOverlayColor = color;
    }

    public void StartFade(Color newScreenOverlayColor, float duration)
    {
        fadeStartColor = currentScreenOverlayColor;
        targetScreenOverlayColor = newScreenOverlayColor;
        fadeDuration = duration;
        fadeTime = 0f;
    }

    void Update()
    {
        if (currentScreenOverlayColor != targetScreenOverlayColor)
        {
            fadeTime += Time.deltaTime;
            // Color.Lerp clamps t at 1. With a 2 s fade, 1 s in gives the halfway colour and
            // anything past 2 s gives the target, after which the check above skips further steps.
            currentScreenOverlayColor = fadeDuration > 0f ? Color.Lerp(fadeStartColor, targetScreenOverlayColor, fadeTime / fadeDuration) : targetScreenOverlayColor;
        }
    }

    void OnGUI()
    {
        if (currentScreenOverlayColor.a > 0f)
        {
            GUI.color = currentScreenOverlayColor;
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), Texture2D.whiteTexture);
        }
    }
}
