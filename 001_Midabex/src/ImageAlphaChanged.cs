/*
 * Pulses the assigned Image's alpha between 0 and 1 at speed units per unscaled second, so it
 * keeps running when Time.timeScale is zero. With speed 2, each fade takes half a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageAlphaChanged : MonoBehaviour
{
    public Image image;
    float multiplier = 1;
    public float speed = 2;

    void Update()
    {
        // Exact comparisons work here because the clamp below writes exactly 1 or 0 at each end.
        multiplier = image.color.a == 1 ? -1f : multiplier;
        multiplier = image.color.a == 0 ? 1f : multiplier;

        var currentAplha = image.color.a + Time.unscaledDeltaTime * speed * multiplier;
        if (currentAplha > 1)
        {
            currentAplha = 1;
        }
        else if (currentAplha < 0)
        {
            currentAplha = 0;
        }

        var color = image.color;
        color.a = currentAplha;
        image.color = color;
    }
}
