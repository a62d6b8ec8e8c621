// Stands in for the LeanTween plug-in: tweens and delayed calls over time, driven by UnityHost.Step.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only three ease types exist in this stub, while LeanTween itself defines many more, such as
/// easeOutQuad and the elastic and bounce curves.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeInQuad,
    easeInOutQuad,
}

/// <summary>
/// LTRect is empty in this stub, while in LeanTween it holds a rectangle with position, size, alpha
/// and rotation for tweening GUI drawing.
/// </summary>
public class LTRect { }

public class LTDescr
{
    static int lastId;

    internal enum State { Running, Completed, Dropped }

    readonly GameObject target;
    readonly bool hasTarget;
    readonly float time;
    float passed;
    bool started, backwards, pingPong;
    int loops = 1;
    LeanTweenType ease = LeanTweenType.linear;
    Action<float> onUpdate;
    internal Action start;
    internal Action<float> apply;
    internal float valueFrom, valueTo = 1;
    internal bool ignoreTimeScale;
    internal bool removed;

    public Action onComplete;
    public LTRect ltRect;

    internal LTDescr(GameObject target, float time)
    {
        this.target = target;
        hasTarget = target is not null;
        this.time = time;
        uniqueId = ++lastId;
    }

    public int uniqueId { get; }
    public int id => uniqueId;
    internal GameObject Target => target;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }

    // One loop goes there and back; loops <= 0 never ends.
    public LTDescr setLoopPingPong(int loops) { pingPong = true; this.loops = loops > 0 ? loops : -1; return this; }

    // Plays from the start again; repeats <= 0 never ends.
    public LTDescr setRepeat(int repeat) { loops = repeat > 0 ? repeat : -1; return this; }

    internal State Update(float delta)
    {
        if (hasTarget && target == null) return State.Dropped;
        if (!started) Begin();
        passed += delta;
        float leg = time <= 0 ? 1 : Math.Min(passed / time, 1);
        Apply(backwards ? 1 - leg : leg);
        if (passed < time) return State.Running;
        passed = 0;
        if (pingPong && !backwards)
        {
            backwards = true;
            return State.Running;
        }
        backwards = false;
        if (loops > 0) loops--;
        return loops == 0 ? State.Completed : State.Running;
    }

    internal void Begin()
    {
        started = true;
        start?.Invoke();
    }

    internal void Apply(float ratio)
    {
        float eased = Ease(ratio);
        apply?.Invoke(eased);
        onUpdate?.Invoke(valueFrom + (valueTo - valueFrom) * eased);
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
            default: return t;
        }
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    internal static void Clear() => tweens.Clear();

    internal static void Update(float deltaTime, float unscaledDeltaTime)
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            if (tween.removed) continue;
            LTDescr.State state;
            try
            {
                state = tween.Update(tween.ignoreTimeScale ? unscaledDeltaTime : deltaTime);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                state = LTDescr.State.Dropped;
            }
            if (state == LTDescr.State.Running) continue;
            Remove(tween);
            if (state == LTDescr.State.Completed) Complete(tween);
        }
    }

    static void Complete(LTDescr tween)
    {
        try
        {
            tween.onComplete?.Invoke();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    static void Remove(LTDescr tween)
    {
        tween.removed = true;
        tweens.Remove(tween);
    }

    static LTDescr Add(GameObject target, float time, Action start, Action<float> apply)
    {
        var tween = new LTDescr(target, time) { start = start, apply = apply };
        tweens.Add(tween);
        // A tween without duration shows its end state at once.
        if (time <= 0)
        {
            tween.Begin();
            tween.Apply(1);
        }
        return tween;
    }

    public static LTDescr delayedCall(float delayTime, Action callback) =>
        Add(null, delayTime, null, null).setOnComplete(callback);

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback) =>
        Add(gameObject, delayTime, null, null).setOnComplete(callback);

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = default;
        return Add(gameObject, time, () => from = t.position, r => t.position = from + (to - from) * r);
    }

    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
    {
        Vector2 from = default;
        return Add(rectTransform.gameObject, time, () => from = rectTransform.anchoredPosition,
            r => rectTransform.anchoredPosition = from + ((Vector2)to - from) * r);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = default;
        return Add(gameObject, time, () => from = t.localPosition, r => t.localPosition = from + (to - from) * r);
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = 0;
        return Add(gameObject, time, () => from = t.position.x,
            r => t.position = new Vector3(from + (to - from) * r, t.position.y, t.position.z));
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = 0;
        return Add(gameObject, time, () => from = t.position.y,
            r => t.position = new Vector3(t.position.x, from + (to - from) * r, t.position.z));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = 0;
        return Add(gameObject, time, () => from = t.localPosition.y,
            r => t.localPosition = new Vector3(t.localPosition.x, from + (to - from) * r, t.localPosition.z));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = default;
        return Add(gameObject, time, () => from = t.localScale, r => t.localScale = from + (to - from) * r);
    }

    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform t = gameObject.transform;
        Quaternion from = Quaternion.identity;
        return Add(gameObject, time, () => from = t.localRotation, r => t.localRotation = from * Quaternion.AngleAxis(add * r, axis));
    }

    public static LTDescr rotateAround(RectTransform rectTransform, Vector3 axis, float add, float time) =>
        rotateAround(rectTransform.gameObject, axis, add, time);

    // Fades the colours of the object's SpriteRenderer and UI Graphic.
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        SpriteRenderer sprite = null;
        Graphic graphic = null;
        float spriteFrom = 0, graphicFrom = 0;
        return Add(gameObject, time,
            () =>
            {
                sprite = gameObject.GetComponent<SpriteRenderer>();
                graphic = gameObject.GetComponent<Graphic>();
                if (sprite is not null) spriteFrom = sprite.color.a;
                if (graphic is not null) graphicFrom = graphic.color.a;
            },
            r =>
            {
                if (sprite is not null) sprite.color = WithAlpha(sprite.color, spriteFrom + (to - spriteFrom) * r);
                if (graphic is not null) graphic.color = WithAlpha(graphic.color, graphicFrom + (to - graphicFrom) * r);
            });
    }

    static Color WithAlpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        LTDescr tween = value(gameObject, from, to, time);
        tween.setOnUpdate(callOnUpdate);
        return tween;
    }

    // The value reaches setOnUpdate's callback.
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr tween = Add(gameObject, time, null, null);
        tween.valueFrom = from;
        tween.valueTo = to;
        return tween;
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr tween in tweens.Where(t => ReferenceEquals(t.Target, gameObject)).ToList()) Remove(tween);
    }

    public static void cancel(GameObject gameObject, int uniqueId)
    {
        foreach (LTDescr tween in tweens.Where(t => ReferenceEquals(t.Target, gameObject) && t.uniqueId == uniqueId).ToList()) Remove(tween);
    }

    public static void cancel(LTRect ltRect, int uniqueId)
    {
        foreach (LTDescr tween in tweens.Where(t => t.ltRect == ltRect && t.uniqueId == uniqueId).ToList()) Remove(tween);
    }

    public static bool isTweening(int uniqueId) => tweens.Any(t => t.uniqueId == uniqueId);

    public static void cancelAll(bool callComplete)
    {
        List<LTDescr> all = tweens.ToList();
        foreach (LTDescr tween in all) Remove(tween);
        if (callComplete)
            foreach (LTDescr tween in all) Complete(tween);
    }
}
