/*
 * Tweens of values, scale, text alpha and local position, and delays, over LeanTween.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class TweenUtil
{
    public static LTDescr Value(float from, float to, float time, LeanTweenType easeType, Action<float> onUpdate, Action onDone = null)
    {
        return LeanTween.value(from, to, time).setEase(easeType).setOnUpdate(onUpdate).setOnComplete(onDone);
    }

    public static LTDescr Scale(GameObject target, Vector3 from, Vector3 to, float time, LeanTweenType easeType, Action onDone = null)
    {
        target.transform.localScale = from;
        return LeanTween.scale(target, to, time).setEase(easeType).setOnComplete(onDone);
    }

    public static LTDescr AlphaText(Text text, float from, float to, float time, LeanTweenType easeType, Action onDone = null)
    {
        return Value(from, to, time, easeType, alpha =>
        {
            var color = text.color;
            color.a = alpha;
            text.color = color;
        }, onDone);
    }

    public static LTDescr Delay(float time, Action onDone)
    {
        return LeanTween.delayedCall(time, onDone);
    }

    public static LTDescr MoveLocal(GameObject target, Vector3 from, Vector3 to, float time, LeanTweenType easeType = LeanTweenType.linear, Action onDone = null)
    {
        target.transform.localPosition = from;
        return LeanTween.moveLocal(target, to, time).setEase(easeType).setOnComplete(onDone);
    }
}
