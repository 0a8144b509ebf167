using UnityEngine;
using System.Collections;

/// <summary>
/// At scene start, shows the fadeOut sprite in the colour chosen before a reload (1 red, 2 green, 3
/// blue, else black) and fades it out over fadeTime.
/// </summary>
public class Fade : MonoBehaviour
{
    public static int backgroundColor = 0;
    public float fadeTime = 1f;

    void Start()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        switch (backgroundColor)
        {
            case 1:
                sprite.color = Color.red;
                break;
            case 2:
                sprite.color = Color.green;
                break;
            case 3:
                sprite.color = Color.blue;
                break;
            default:
                sprite.color = Color.black;
                break;
        }
        StartCoroutine(FadeOut(sprite));
    }

    IEnumerator FadeOut(SpriteRenderer sprite)
    {
        Color color = sprite.color;
        for (float time = 0; time < fadeTime; time += Time.deltaTime)
        {
            color.a = 1 - time / fadeTime;
            sprite.color = color;
            yield return null;
        }
        color.a = 0;
        sprite.color = color;
    }
}
