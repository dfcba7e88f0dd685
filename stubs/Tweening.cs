// Plain stand-in for DOTween, not DOTween: image fades in scaled time, dropped with their image.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace DG.Tweening;

public class Tween
{
    internal static readonly List<Tween> running = new();
    internal Image target;
    internal float from, to, duration, elapsed;
    Action _onComplete;

    public Tween OnComplete(Action action)
    {
        _onComplete = action;
        return this;
    }

    internal static void Step()
    {
        foreach (Tween tween in running.ToList())
        {
            tween.elapsed += UnityEngine.Time.deltaTime;
            // Alpha moves linearly from start to end here, unlike DOTween, whose tweens default to
            // an OutQuad ease.
            float done = tween.duration > 0 ? Math.Min(tween.elapsed / tween.duration, 1f) : 1f;
            tween.target.color.a = tween.from + (tween.to - tween.from) * done;
            if (done >= 1f || tween.target.destroyed)
            {
                running.Remove(tween);
                if (!tween.target.destroyed)
                {
                    tween._onComplete?.Invoke();
                }
            }
        }
    }
}

public static class DOTweenModuleUI
{
    public static Tween DOFade(this Image target, float endValue, float duration)
    {
        var tween = new Tween { target = target, from = target.color.a, to = endValue, duration = duration };
        Tween.running.Add(tween);
        return tween;
    }
}
