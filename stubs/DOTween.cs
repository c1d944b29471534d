// Stand-in for DOTween (DG.Tweening): the tweens the game's scripts start, moved by the stand-in
// engine's frame loop with the scaled time. Every ease runs on a linear curve.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }

    public enum Ease { Linear, Flash }

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        readonly Func<Action<float>> begin;
        Action<float> apply;
        readonly float duration;
        float delay, elapsed;
        int loops = 1;
        LoopType loopType;
        Action onComplete;
        internal object id;

        /// <summary>begin reads the start value when the tween starts and returns how to set a point of it.</summary>
        internal Tween(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
            DOTween.tweens.Add(this);
        }

        public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetId(object id) { this.id = id; return this; }
        /// <summary>
        /// The ease is ignored, so every tween is linear; DOTween eases with OutQuad by default.
        /// </summary>
        public Tween SetEase(Ease ease) => this;
        public Tween OnComplete(Action action) { onComplete = action; return this; }

        /// <summary>Moves the tween on by dt; true once it has ended.</summary>
        internal bool Step(float dt)
        {
            if ((delay -= dt) > 0) return false;
            elapsed -= delay;
            delay = 0;
            apply ??= begin();
            if (loops != -1 && elapsed >= duration * loops - 1e-4f) return Complete();
            int loop = (int)(elapsed / duration);
            float t = elapsed / duration - loop;
            apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t);
            return false;
        }

        /// <summary>Sets the end value and calls OnComplete; a tween that loops forever has no end.</summary>
        internal bool Complete()
        {
            if (loops == -1) return true;
            (apply ??= begin())(1);
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        internal static void Clear() => tweens.Clear();

        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToList())
                if (tweens.Contains(t) && t.Step(dt)) tweens.Remove(t);
        }

        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new Tween(duration, () => { float from = getter(); return t => setter(from + (endValue - from) * t); });

        public static int Kill(object id, bool complete = false)
        {
            var killed = tweens.Where(t => Equals(t.id, id)).ToList();
            foreach (var t in killed)
            {
                tweens.Remove(t);
                if (complete) t.Complete();
            }
            return killed.Count;
        }

        internal static Color Lerp(Color a, Color b, float t) =>
            new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    public static class ShortcutExtensions
    {
        public static Tween DOColor(this Graphic target, Color endValue, float duration) =>
            new Tween(duration, () => { var from = target.color; return t => target.color = DOTween.Lerp(from, endValue, t); });

        public static Tween DOFade(this Graphic target, float endValue, float duration) =>
            DOTween.To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tween(duration, () => { var from = target.localScale; return t => target.localScale = from + (endValue - from) * t; });

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.localPosition.x, x => target.localPosition = new Vector3(snapping ? (float)Math.Round(x) : x, target.localPosition.y, target.localPosition.z), endValue, duration);

        /// <summary>Writes endValue letter by letter over the duration.</summary>
        public static Tween DOText(this Text target, string endValue, float duration) =>
            new Tween(duration, () => t => target.text = endValue.Substring(0, (int)Math.Round(endValue.Length * t)));
    }
}
