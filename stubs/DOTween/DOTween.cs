// Stand-in for the DOTween tweening package (DG.Tweening): tweens that Host advances each frame in
// scaled time, with DOTween's default OutQuad ease.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Action<float> apply;
        internal Action onUpdate, onComplete;

        public Tween SetLoops(int count, LoopType type) { loops = count; loopType = type; return this; }
        public Tween OnUpdate(Action action) { onUpdate = action; return this; }
        public Tween OnComplete(Action action) { onComplete = action; return this; }

        internal void Advance()
        {
            elapsed += Time.deltaTime;
            float f = duration > 0 ? Mathf.Min(elapsed / duration, 1) : 1;
            if (loopType == LoopType.Yoyo && loopsDone % 2 == 1) f = 1 - f;
            apply?.Invoke(1 - (1 - f) * (1 - f));
            onUpdate?.Invoke();
            if (elapsed < duration) return;
            elapsed -= duration;
            if (loops == -1 || ++loopsDone < loops) return;
            DOTween.all.Remove(this);
            onComplete?.Invoke();
        }
    }

    public static class DOTween
    {
        internal static List<Tween> all = new List<Tween>();

        internal static Tween Make(object target, float duration, Action<float> apply)
        {
            var t = new Tween { target = target, duration = duration, apply = apply };
            all.Add(t);
            return t;
        }

        public static Tween To(Func<float> getter, Action<float> setter, float end, float duration)
        {
            // The start value is read when the tween is made; DOTween itself reads it when the
            // tween first updates.
            float start = getter();
            return Make(null, duration, f => setter(start + (end - start) * f));
        }

        internal static void Advance() => all.ToList().ForEach(t => { if (all.Contains(t)) t.Advance(); });
    }

    public static class DOVirtual
    {
        /// <summary>
        /// The delay counts scaled time here, so a time scale of 0 holds it forever; DOTween's
        /// DelayedCall ignores the time scale by default.
        /// </summary>
        public static Tween DelayedCall(float delay, Action callback) => DOTween.Make(null, delay, null).OnComplete(callback);
    }

    public static class ShortcutExtensions
    {
        public static Tween DOIntensity(this Light light, float end, float duration)
        {
            float start = light.intensity;
            return DOTween.Make(light, duration, f => light.intensity = start + (end - start) * f);
        }

        public static Tween DOScale(this Transform t, float end, float duration)
        {
            Vector3 start = t.localScale;
            return DOTween.Make(t, duration, f => t.localScale = start + (Vector3.one * end - start) * f);
        }

        public static Tween DOColor(this Graphic g, Color end, float duration)
        {
            Color start = g.color;
            return DOTween.Make(g, duration, f => g.color = Color.Lerp(start, end, f));
        }

        // Kills the target's tweens, so their OnComplete never runs.
        public static int DOKill(this Component target) => DOTween.all.RemoveAll(t => t.target == (object)target);
    }
}
