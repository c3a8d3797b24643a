// Stand-in for the LeanTween tweening plug-in: moves, rotations and plain values eased over the
// game's frames. One hidden "~LeanTween" object (kept across scenes) advances every tween by
// Time.deltaTime in its Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static GameObject runner;

    /// <summary>Tweens the world position y of the object to the given value.</summary>
    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveY, 0f, to, time));
    }

    /// <summary>Tweens the local position y of the object to the given value.</summary>
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveLocalY, 0f, to, time));
    }

    /// <summary>Tweens the local euler z angle of the object, the short way round.</summary>
    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.RotateZ, 0f, to, time));
    }

    /// <summary>Tweens a plain value; the object only ties the tween's life to it.</summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.Value, from, to, time));
    }

    /// <summary>Removes the object's tweens without running their completion.</summary>
    public static void cancel(GameObject gameObject)
    {
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            LTDescr tween = tweens[i];
            if (tween.target == null || ReferenceEquals(tween.target, gameObject))
            {
                tween.removed = true;
                tweens.RemoveAt(i);
            }
        }
    }

    private static LTDescr Add(LTDescr tween)
    {
        EnsureRunner();
        tweens.Add(tween);
        return tween;
    }

    private static void EnsureRunner()
    {
        if (runner == null)
        {
            runner = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(runner);
            runner.AddComponent<LeanTweenRunner>();
        }
    }

    /// <summary>One frame of every tween, in the order they were made.</summary>
    internal static void Advance(float deltaTime)
    {
        // Callbacks may add or cancel tweens; work on a copy and skip the removed ones.
        LTDescr[] frame = tweens.ToArray();
        foreach (LTDescr tween in frame)
        {
            if (tween.removed)
            {
                continue;
            }

            if (tween.target == null)
            {
                Remove(tween);
                continue;
            }

            if (tween.Step(deltaTime))
            {
                Remove(tween);
                tween.Complete();
            }
        }
    }

    private static void Remove(LTDescr tween)
    {
        tween.removed = true;
        tweens.Remove(tween);
    }
}

/// <summary>Advances LeanTween's tweens once a frame.</summary>
internal class LeanTweenRunner : MonoBehaviour
{
    private void Update()
    {
        LeanTween.Advance(Time.deltaTime);
    }
}

/// <summary>One tween: what it changes, its ease and its callbacks. Each setter returns the tween.</summary>
public class LTDescr
{
    internal enum Kind { MoveY, MoveLocalY, RotateZ, Value }
    private enum Ease { Linear, OutCubic, InOutCubic, OutBack }

    internal readonly GameObject target;
    internal bool removed;

    private readonly Kind kind;
    private readonly float duration;
    private float from;
    private float to;
    private float passed;
    private bool started;
    private Ease ease = Ease.Linear;

    private Action<float, object> onUpdate;
    private object onUpdateParam;
    private Action onComplete;
    private Action<object> onCompleteObject;
    private object onCompleteParam;

    internal LTDescr(GameObject target, Kind kind, float from, float to, float time)
    {
        this.target = target;
        this.kind = kind;
        this.from = from;
        this.to = to;
        this.duration = time;
    }

    public LTDescr setEaseOutCubic() { ease = Ease.OutCubic; return this; }

    public LTDescr setEaseInOutCubic() { ease = Ease.InOutCubic; return this; }

    public LTDescr setEaseOutBack() { ease = Ease.OutBack; return this; }

    public LTDescr setOnUpdate(Action<float, object> onUpdate, object param)
    {
        this.onUpdate = onUpdate;
        this.onUpdateParam = param;
        return this;
    }

    public LTDescr setOnUpdateParam(object param)
    {
        onUpdateParam = param;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete)
    {
        this.onCompleteObject = onComplete;
        return this;
    }

    public LTDescr setOnCompleteParam(object param)
    {
        onCompleteParam = param;
        return this;
    }

    /// <summary>Advances the tween and applies its value; true once it has reached the end.</summary>
    internal bool Step(float deltaTime)
    {
        Transform transform = target.transform;
        if (!started)
        {
            started = true;
            switch (kind)
            {
                case Kind.MoveY:
                    from = transform.position.y;
                    break;
                case Kind.MoveLocalY:
                    from = transform.localPosition.y;
                    break;
                case Kind.RotateZ:
                    from = transform.localEulerAngles.z;
                    to = from + ShortestTurn(from, to);
                    break;
            }
        }

        passed += deltaTime;
        float ratio = duration > 0f ? Math.Min(passed / duration, 1f) : 1f;
        float value = from + (to - from) * Eased(ratio);

        switch (kind)
        {
            case Kind.MoveY:
                Vector3 position = transform.position;
                position.y = value;
                transform.position = position;
                break;
            case Kind.MoveLocalY:
                Vector3 localPosition = transform.localPosition;
                localPosition.y = value;
                transform.localPosition = localPosition;
                break;
            case Kind.RotateZ:
                Vector3 angles = transform.localEulerAngles;
                angles.z = value;
                transform.localEulerAngles = angles;
                break;
        }

        if (onUpdate != null)
        {
            onUpdate(value, onUpdateParam);
        }

        return ratio >= 1f;
    }

    internal void Complete()
    {
        if (onComplete != null)
        {
            onComplete();
        }
        if (onCompleteObject != null)
        {
            onCompleteObject(onCompleteParam);
        }
    }

    /// <summary>Signed turn in -180..180 from one angle to another.</summary>
    private static float ShortestTurn(float from, float to)
    {
        float turn = (to - from) % 360f;
        if (turn > 180f)
        {
            turn -= 360f;
        }
        else if (turn < -180f)
        {
            turn += 360f;
        }
        return turn;
    }

    private float Eased(float t)
    {
        switch (ease)
        {
            case Ease.OutCubic:
            {
                float u = 1f - t;
                return 1f - u * u * u;
            }
            case Ease.InOutCubic:
            {
                if (t < 0.5f)
                {
                    return 4f * t * t * t;
                }
                float u = 2f - 2f * t;
                return 1f - u * u * u / 2f;
            }
            case Ease.OutBack:
            {
                const float overshoot = 1.70158f;
                float u = t - 1f;
                return 1f + (overshoot + 1f) * u * u * u + overshoot * u * u;
            }
            default:
                return t;
        }
    }
}
