// Stand-ins for the LeanTween and iTween tween libraries: small replacements written from the game's
// calls. Each tween moves a value linearly from where it is to its target over scaled game time, one
// step a frame, run by a hidden object that survives scene loads.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

internal class Tweener : MonoBehaviour
{
    static Tweener host;

    internal static float Lerp(float from, float to, float t) => from + (to - from) * t;

    internal static void Run(GameObject target, float time, Action<float> apply)
    {
        if (host == null || host.gameObject.destroyed)
        {
            var go = new GameObject("~Tweener");
            DontDestroyOnLoad(go);
            host = go.AddComponent<Tweener>();
        }
        host.StartCoroutine(Steps(target, time, apply));
    }

    static IEnumerator Steps(GameObject target, float time, Action<float> apply)
    {
        for (float t = 0; t < time && !target.destroyed;)
        {
            yield return null;
            t += Time.deltaTime;
            apply(Math.Min(1, t / time));
        }
    }
}

public class LeanTween
{
    /// <summary>Fades the alpha of the Image on that RectTransform.</summary>
    public static void alpha(RectTransform rectTransform, float to, float time)
    {
        var image = rectTransform.GetComponent<Image>();
        float from = image.color.a;
        Tweener.Run(rectTransform.gameObject, time, t => image.color.a = Tweener.Lerp(from, to, t));
    }

    public static void scaleX(GameObject gameObject, float to, float time)
    {
        var transform = gameObject.transform;
        float from = transform.localScale.x;
        Tweener.Run(gameObject, time, t => transform.localScale.x = Tweener.Lerp(from, to, t));
    }

    public static void scale(GameObject gameObject, Vector3 to, float time)
    {
        var transform = gameObject.transform;
        var from = transform.localScale;
        Tweener.Run(gameObject, time, t => transform.localScale =
            new Vector3(Tweener.Lerp(from.x, to.x, t), Tweener.Lerp(from.y, to.y, t), Tweener.Lerp(from.z, to.z, t)));
    }
}

public class iTween
{
    /// <summary>Shakes the position by up to amount on each axis, fading out, and ends where it began.</summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        var transform = target.transform;
        var start = transform.position;
        Tweener.Run(target, time, t => transform.position = new Vector3(
            start.x + Shake(amount.x, t), start.y + Shake(amount.y, t), start.z + Shake(amount.z, t)));
    }

    static float Shake(float amount, float t) => t >= 1 ? 0 : (System.Random.Shared.NextSingle() * 2 - 1) * amount * (1 - t);
}
