/*
 * Small helpers of the game's scripts, and the extension methods After, Lerp, QueueOnDestroy and
 * AddChild that they call on components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class CommonUtil
{
    public static IEnumerator BlinkText(Text text, string message)
    {
        // Three rounds of 0.3 s shown and 0.2 s blank take 1.5 s in all and leave the text empty.
        for (int i = 0; i < 3; i++)
        {
            text.text = message;
            yield return new WaitForSeconds(0.3f);
            text.text = string.Empty;
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Moves value towards target by at most speed times this frame's deltaTime and stops on
    /// target, so it never overshoots; equal values are left alone.
    /// </summary>
    public static void Follow(ref float value, float target, float speed)
    {
        if (value < target)
        {
            value = Math.Min(value + speed * Time.deltaTime, target);
        }
        else if (value > target)
        {
            value = Math.Max(value - speed * Time.deltaTime, target);
        }
    }

    public static GameObject AddChild(GameObject prefab, Transform parent)
    {
        var child = UnityEngine.Object.Instantiate(prefab);
        // SetParent keeps the world position here, so the copy keeps the prefab's world placement
        // under its new parent.
        child.transform.SetParent(parent);
        return child;
    }

    public static T AddChild<T>(this T prefab, Transform parent) where T : Component
    {
        return AddChild(prefab.gameObject, parent).GetComponent<T>();
    }

    public static void PlusEffect(Text text, string value, float distance, Action onDone)
    {
        var start = text.transform.localPosition;
        text.text = value;
        TweenUtil.MoveLocal(text.gameObject, start, start + new Vector3(0, distance, 0), 0.5f, LeanTweenType.easeOutQuad, () =>
        {
            text.text = string.Empty;
            // Once the tween ends, the text is cleared and put back at its start, so the effect
            // can run again from the same place.
            text.transform.localPosition = start;
            onDone();
        });
    }

    public static void After(this MonoBehaviour mono, float seconds, Action action)
    {
        // The coroutine runs on mono, so it stops, and action is not called, if mono's object is
        // deactivated or destroyed first.
        mono.StartCoroutine(AfterRoutine(seconds, action));
    }

    static IEnumerator AfterRoutine(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    public static void Lerp(this MonoBehaviour mono, float duration, Action<float> onUpdate, Action onDone = null)
    {
        mono.StartCoroutine(LerpRoutine(duration, onUpdate, onDone));
    }

    static IEnumerator LerpRoutine(float duration, Action<float> onUpdate, Action onDone)
    {
        for (float t = 0; t < 1; )
        {
            yield return null;
            // t is clamped at 1, so the last onUpdate always gets exactly 1, and the first one
            // comes a frame after the call.
            t = Math.Min(1, t + Time.deltaTime / duration);
            onUpdate(t);
        }
        if (onDone != null)
        {
            onDone();
        }
    }

    public static void QueueOnDestroy(this MonoBehaviour mono, Action action)
    {
        // One DestroyQueue per object gathers the actions, and they run in the order they were
        // added when the object is destroyed.
        var queue = mono.GetComponent<DestroyQueue>();
        if (queue == null)
        {
            queue = mono.gameObject.AddComponent<DestroyQueue>();
        }
        queue.actions.Add(action);
    }

    class DestroyQueue : MonoBehaviour
    {
        internal readonly List<Action> actions = new List<Action>();

        void OnDestroy()
        {
            foreach (var action in actions)
            {
                action();
            }
        }
    }
}
