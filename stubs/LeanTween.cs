/*
 * Stand-in for the LeanTween tweening library (third party, not served): the calls TweenUtil and
 * the screens make. Each tween runs over the frames of Engine with scaled time and the eases used.
 */
using System;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeInQuad,
    easeOutBack,
    easeOutElastic,
}

public class LTDescr
{
    internal Vector3 from;
    internal Vector3 to;
    internal float time;
    internal float passed;
    internal Action<Vector3> apply;
    LeanTweenType ease;
    Action<float> onUpdate;
    Action onComplete;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> action)
    {
        onUpdate = action;
        return this;
    }

    public LTDescr setOnComplete(Action action)
    {
        onComplete = action;
        return this;
    }

    internal void Update()
    {
        passed += Time.deltaTime;
        float t = time <= 0 ? 1 : Math.Min(1, passed / time);
        var value = Vector3.LerpUnclamped(from, to, Ease(ease, t));
        if (apply != null) apply(value);
        if (onUpdate != null) onUpdate(value.x);
        if (t >= 1)
        {
            Engine.updaters.Remove(Update);
            if (onComplete != null) onComplete();
        }
    }

    static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeOutQuad:
                return 1 - (1 - t) * (1 - t);
            case LeanTweenType.easeInQuad:
                return t * t;
            case LeanTweenType.easeOutBack:
                const float s = 1.70158f;
                return 1 + (s + 1) * (float)Math.Pow(t - 1, 3) + s * (float)Math.Pow(t - 1, 2);
            case LeanTweenType.easeOutElastic:
                return t >= 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
            default:
                return t;
        }
    }
}

public static class LeanTween
{
    static LTDescr Add(Vector3 from, Vector3 to, float time, Action<Vector3> apply)
    {
        var d = new LTDescr { from = from, to = to, time = time, apply = apply };
        Engine.updaters.Add(d.Update);
        return d;
    }

    public static LTDescr value(float from, float to, float time)
    {
        return Add(new Vector3(from, 0, 0), new Vector3(to, 0, 0), time, null);
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        return Add(go.transform.localScale, to, time, v => go.transform.localScale = v);
    }

    public static LTDescr scale(RectTransform rect, Vector3 to, float time)
    {
        return scale(rect.gameObject, to, time);
    }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        return Add(go.transform.localPosition, to, time, v => go.transform.localPosition = v);
    }

    public static LTDescr delayedCall(float delay, Action callback)
    {
        return value(0, 1, delay).setOnComplete(callback);
    }
}
