// Stand-in for LeanTween, the third-party tween library (not on NuGet): a small working replacement
// with only the calls the game makes. Each tween moves, turns or fades its object over the frames
// of the engine stand-in along its easing curve, after its delay, and calls its completion at the end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeOutBack, easeOutCirc }

public class LTDescr
{
    internal GameObject gameObject;
    internal float time, delay, elapsed;
    internal LeanTweenType ease;
    internal Action onComplete;
    /// <summary>Run when the delay is over: reads the start value and returns the setter for a
    /// point along the way (0 to 1).</summary>
    internal Func<Action<float>> begin;
    internal Action<float> apply;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setDelay(float seconds) { delay = seconds; return this; }
    public LTDescr setOnComplete(Action completion) { onComplete = completion; return this; }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static int tweensRunning => tweens.Count;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) =>
        Add(gameObject, time, () => { Vector3 from = gameObject.transform.position; return t => gameObject.transform.position = from + (to - from) * t; });

    public static LTDescr move(GameObject gameObject, Transform to, float time) =>
        Add(gameObject, time, () => { Vector3 from = gameObject.transform.position; return t => gameObject.transform.position = from + (to.position - from) * t; });

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) =>
        Add(gameObject, time, () =>
        {
            Vector3 from = gameObject.transform.localPosition;
            return t => gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, from.y + (to - from.y) * t, gameObject.transform.localPosition.z);
        });

    public static LTDescr rotateX(GameObject gameObject, float to, float time) =>
        Add(gameObject, time, () =>
        {
            Vector3 from = gameObject.transform.eulerAngles;
            return t => gameObject.transform.eulerAngles = new Vector3(from.x + (to - from.x) * t, gameObject.transform.eulerAngles.y, gameObject.transform.eulerAngles.z);
        });

    public static LTDescr rotateY(GameObject gameObject, float to, float time) =>
        Add(gameObject, time, () =>
        {
            Vector3 from = gameObject.transform.eulerAngles;
            return t => gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, from.y + (to - from.y) * t, gameObject.transform.eulerAngles.z);
        });

    /// <summary>Fades the Graphic (Image or Text) on the rect's object.</summary>
    public static LTDescr alpha(RectTransform rect, float to, float time) =>
        Add(rect.gameObject, time, () =>
        {
            Graphic graphic = rect.GetComponent<Graphic>();
            float from = graphic.color.a;
            return t => graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, from + (to - from) * t);
        });

    /// <summary>Stops the object's tweens where they are, without their completions.</summary>
    public static void cancel(GameObject gameObject) => tweens.RemoveAll(tween => tween.gameObject == gameObject);

    static LTDescr Add(GameObject gameObject, float time, Func<Action<float>> begin)
    {
        LTDescr tween = new LTDescr { gameObject = gameObject, time = time, begin = begin };
        tweens.Add(tween);
        return tween;
    }

    internal static void Step()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween)) continue;
            if (tween.gameObject == null)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.elapsed += Time.deltaTime;
            if (tween.elapsed < tween.delay) continue;
            if (tween.apply == null) tween.apply = tween.begin();
            float done = tween.time <= 0 ? 1 : Math.Min(1, (tween.elapsed - tween.delay) / tween.time);
            tween.apply(Ease(tween.ease, done));
            if (done < 1) continue;
            tweens.Remove(tween);
            if (tween.onComplete != null) EngineLoop.Guard(tween.onComplete);
        }
    }

    static float Ease(LeanTweenType ease, float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutBack:
                const float overshoot = 1.70158f;
                return 1 + (overshoot + 1) * (float)Math.Pow(t - 1, 3) + overshoot * (float)Math.Pow(t - 1, 2);
            case LeanTweenType.easeOutCirc:
                return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
            default:
                return t;
        }
    }
}
