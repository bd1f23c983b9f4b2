using UnityEngine;
using UnityEngine.UI;

public class ImageAlphaChanged : MonoBehaviour
{
    public Image image;
    float multiplayer = 1;
    public float speed = 2;

    void Update()
    {
        multiplayer = image.color.a == 1 ? -1f : multiplayer;
        multiplayer = image.color.a == 0 ? 1f : multiplayer;

        var currentAplha = image.color.a + Time.unscaledDeltaTime * speed * multiplayer;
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
