// Stand-in for the LeanTween tweening library: scale, moveLocal and rotate tweened over game time by the
// engine stand-in's frame loop, with setEase (linear, easeInOutSine) and setOnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This enum has only two ease types and LTDescr only setEase and setOnComplete; LeanTween's own
/// LeanTweenType and LTDescr have many more.
/// </summary>
public enum LeanTweenType { linear, easeInOutSine }

public class LTDescr
{
    internal GameObject target;
    internal Vector3 from, to;
    internal float duration, elapsed;
    internal Action<Vector3> apply;
    internal LeanTweenType ease;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }

    internal bool Tick(float dt)
    {
        if (target == null) return true;
        elapsed += dt;
        float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        if (ease == LeanTweenType.easeInOutSine) t = -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
        apply(Vector3.Lerp(from, to, t));
        if (elapsed < duration) return false;
        onComplete?.Invoke();
        return true;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject go, Vector3 from, Vector3 to, float time, Action<Vector3> apply)
    {
        if (EngineHost.tweenUpdate == null) { tweens.Clear(); EngineHost.tweenUpdate = Update; }
        var d = new LTDescr { target = go, from = from, to = to, duration = time, apply = apply };
        tweens.Add(d);
        return d;
    }

    static void Update()
    {
        foreach (var d in tweens.ToList())
            if (d.Tick(Time.deltaTime)) tweens.Remove(d);
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time) =>
        Add(go, go.transform.localScale, to, time, v => go.transform.localScale = v);

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time) =>
        Add(go, go.transform.localPosition, to, time, v => go.transform.localPosition = v);

    public static LTDescr rotate(GameObject go, Vector3 to, float time)
    {
        var from = go.transform.eulerAngles;
        // Turn the short way round from the current angles to the target angles.
        var delta = new Vector3(Mathf.Atan2(Mathf.Sin((to.x - from.x) * Mathf.Deg2Rad), Mathf.Cos((to.x - from.x) * Mathf.Deg2Rad)) * Mathf.Rad2Deg,
            Mathf.Atan2(Mathf.Sin((to.y - from.y) * Mathf.Deg2Rad), Mathf.Cos((to.y - from.y) * Mathf.Deg2Rad)) * Mathf.Rad2Deg,
            Mathf.Atan2(Mathf.Sin((to.z - from.z) * Mathf.Deg2Rad), Mathf.Cos((to.z - from.z) * Mathf.Deg2Rad)) * Mathf.Rad2Deg);
        return Add(go, from, from + delta, time, v => go.transform.eulerAngles = v);
    }
}
