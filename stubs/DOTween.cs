// Stand-in for DOTween (DG.Tweening): tweens advance each frame of the engine stand-in, with the
// real ease curves, restarting for each loop, and call OnComplete once at the end. A tween takes its
// start value on its first frame, the frame after it is made.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, OutCubic, InOutBack }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, loop;
        internal bool unscaled, started, killed;
        internal Action onComplete;
        internal Action begin;
        internal Action<float> apply;
        internal long frame;

        static float Eval(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutBack:
                    const float s = 1.70158f * 1.525f;
                    return t < 0.5f
                        ? (2 * t) * (2 * t) * ((s + 1) * 2 * t - s) / 2
                        : ((2 * t - 2) * (2 * t - 2) * ((s + 1) * (2 * t - 2) + s) + 2) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        /// <summary>Advances by dt; true once the last loop has ended.</summary>
        internal bool Advance(float dt)
        {
            if (!started) { started = true; begin(); }
            elapsed += dt;
            while (duration <= 0 || elapsed >= duration)
            {
                apply(1);
                if (++loop >= loops) return true;
                elapsed -= duration;
            }
            apply(Eval(ease, elapsed / duration));
            return false;
        }
    }

    public static class DOTween
    {
        static List<Tween> tweens = new List<Tween>();
        static long frame;

        internal static void Clear() => tweens = new List<Tween>();

        internal static Tween Add<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            var t = new Tween { target = target, duration = duration, frame = frame };
            t.begin = () => start = get();
            t.apply = k => set(lerp(start, end, k));
            tweens.Add(t);
            return t;
        }

        internal static void Update()
        {
            foreach (var t in tweens.ToList())
            {
                if (t.killed || t.frame == frame) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.killed = true; continue; }
                if (t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime))
                {
                    t.killed = true;
                    t.onComplete?.Invoke();
                }
            }
            tweens.RemoveAll(t => t.killed);
            frame++;
        }

        internal static void Kill(object target, bool complete)
        {
            foreach (var t in tweens.Where(t => t.target == target && !t.killed).ToList())
            {
                t.killed = true;
                if (complete) { t.apply(1); t.onComplete?.Invoke(); }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        /// <summary>true: unscaled time, so the tween runs while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tween To(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d) =>
            DOTween.Add(t, get, set, end, d, Vector3.LerpUnclamped);

        public static Tween DOMove(this Transform t, Vector3 end, float d) => To(t, () => t.position, v => t.position = v, end, d);
        public static Tween DOLocalMove(this Transform t, Vector3 end, float d) => To(t, () => t.localPosition, v => t.localPosition = v, end, d);
        public static Tween DOScale(this Transform t, Vector3 end, float d) => To(t, () => t.localScale, v => t.localScale = v, end, d);
        public static Tween DOScale(this Transform t, float end, float d) => t.DOScale(new Vector3(end, end, end), d);

        public static Tween DOLocalMoveX(this Transform t, float end, float d) =>
            DOTween.Add(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), end, d, Lerp);

        public static Tween DOScaleX(this Transform t, float end, float d) =>
            DOTween.Add(t, () => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), end, d, Lerp);

        public static Tween DOAnchorPos(this RectTransform t, Vector2 end, float d) =>
            DOTween.Add(t, () => t.anchoredPosition, v => t.anchoredPosition = v, end, d, Vector2.LerpUnclamped);

        public static Tween DOFade(this SpriteRenderer r, float end, float d) =>
            DOTween.Add(r, () => r.color.a, a => r.color = new Color(r.color.r, r.color.g, r.color.b, a), end, d, Lerp);

        /// <summary>Stops the target's tweens where they stand or, with complete, at their end with OnComplete.</summary>
        public static void DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        static float Lerp(float a, float b, float k) => a + (b - a) * k;
    }
}
