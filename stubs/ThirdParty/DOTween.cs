// Stand-in for the DOTween tweening asset (DG.Tweening): tweens, sequences, loops, eases and delayed calls,
// stepped each frame by the hidden third-party runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public enum Ease { Linear, OutQuad, InOutQuad, InOutSine }
    /// <summary>
    /// Only Yoyo is named in this stub. The default value 0, which DOTween calls Restart, restarts
    /// each loop here too, and DOTween's Incremental mode is missing.
    /// </summary>
    public enum LoopType { Yoyo = 1 }
    /// <summary>
    /// Only Normal is defined here, while DOTween also has Late, Fixed and Manual update types.
    /// </summary>
    public enum UpdateType { Normal }

    public class Tween
    {
        internal object id;
        internal UnityEngine.Object target;
        internal bool hasTarget, unscaled, active = true, started;
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        internal Tween(float duration) { this.duration = duration; ThirdPartyRunner.Get().tweens.Add(this); }

        // Advances by dt; false once finished (completed, or its target destroyed).
        internal bool Tick(float dt)
        {
            if (hasTarget && target == null) return false;
            elapsed += dt;
            if (elapsed < delay) return true;
            float e = elapsed - delay;
            int n = Math.Max(loops, 1);
            bool done = loops >= 0 && e >= duration * n;
            Goto(done ? duration * n : e);
            if (!done) return true;
            active = false;
            if (onComplete != null) onComplete();
            return false;
        }

        void Goto(float e)
        {
            if (!started) { started = true; Begin(); }
            if (duration <= 0) { Render(1f); return; }
            int n = (int)(e / duration);
            if (loops >= 0) n = Math.Min(n, Math.Max(loops, 1) - 1);
            float local = Mathf.Min(e - n * duration, duration);
            if (loopType == LoopType.Yoyo && n % 2 == 1) local = duration - local;
            Render(Eval(ease, local / duration));
        }

        // Inside a sequence: local time of this child, from 0 to its duration.
        internal void GotoNested(float t)
        {
            if (!started) { started = true; Begin(); }
            Render(duration <= 0 ? 1f : Eval(ease, Mathf.Clamp01(t / duration)));
        }

        internal virtual void Begin() { }
        internal virtual void Render(float p) { }

        static float Eval(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InOutSine: return (1f - (float)Math.Cos(Math.PI * t)) / 2f;
                default: return t;
            }
        }
    }

    // A value tween: the start is read when it begins (after its delay), and p in 0..1 is applied.
    public class Tweener : Tween
    {
        readonly Func<Action<float>> begin;
        Action<float> apply;
        internal Tweener(float duration, UnityEngine.Object target, Func<Action<float>> begin) : base(duration)
        {
            this.begin = begin; this.target = target; hasTarget = target != null;
        }
        internal override void Begin() { apply = begin(); }
        internal override void Render(float p) { apply(p); }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        readonly List<float> starts = new List<float>();
        internal Sequence() : base(0f) { ease = Ease.Linear; }

        /// <summary>
        /// Appending is the only way to build a sequence in this stub, while DOTween also offers
        /// Join, Insert, AppendInterval and AppendCallback.
        /// </summary>
        public Sequence Append(Tween t)
        {
            ThirdPartyRunner.Get().tweens.Remove(t);
            // DOTween gives a sequence no target unless one is set, but here the sequence takes
            // its first targeted child's target, so Kill or Complete by that target also reaches
            // the whole sequence, and destroying that target ends it.
            if (!hasTarget && t.hasTarget) { target = t.target; hasTarget = true; }   // dropped with it
            items.Add(t); starts.Add(duration);
            duration += t.duration;
            return this;
        }

        internal override void Render(float p)
        {
            float time = p * duration;
            for (int i = items.Count - 1; i >= 0; i--)
                if (starts[i] > time && items[i].started) items[i].GotoNested(0f);
            for (int i = 0; i < items.Count; i++)
                if (starts[i] <= time) items[i].GotoNested(time - starts[i]);
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(duration, null, () => { float a = getter(); return p => setter(a + (endValue - a) * p); });
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new Tweener(duration, null, () => { int a = getter(); return p => setter((int)Math.Round(a + (endValue - a) * (double)p)); });
        }

        // Kills (without completing) the tweens with this id or target; returns how many.
        public static int Kill(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in ThirdPartyRunner.Get().tweens)
                if (t.active && (Equals(t.id, targetOrId) || (t.hasTarget && ReferenceEquals(t.target, targetOrId)))) { t.active = false; n++; }
            return n;
        }

        // Sends the finite tweens with this id or target to their end, with their OnComplete; returns how many.
        public static int Complete(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in ThirdPartyRunner.Get().tweens.ToArray())
                if (t.active && t.loops >= 0 && (Equals(t.id, targetOrId) || (t.hasTarget && ReferenceEquals(t.target, targetOrId)))) { t.Tick(float.PositiveInfinity); n++; }
            return n;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return new Tween(delay) { onComplete = callback, unscaled = ignoreTimeScale };
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        /// <summary>
        /// The updateType argument is ignored, so every tween here runs in the normal update and
        /// only the time-scale flag takes effect.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration)
        {
            return new Tweener(duration, tr, () => { Vector3 a = tr.position; return p => tr.position = Vector3.Lerp(a, endValue, p); });
        }

        public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration)
        {
            return new Tweener(duration, tr, () => { Quaternion a = tr.rotation, b = Quaternion.Euler(endValue); return p => tr.rotation = Quaternion.Slerp(a, b, p); });
        }

        public static Tweener DOLookAt(this Transform tr, Vector3 towards, float duration)
        {
            return new Tweener(duration, tr, () =>
            {
                Quaternion a = tr.rotation, b = towards == tr.position ? a : Quaternion.LookRotation(towards - tr.position);
                return p => tr.rotation = Quaternion.Slerp(a, b, p);
            });
        }

        public static Tweener DOColor(this Material mat, Color endValue, float duration)
        {
            return new Tweener(duration, mat, () => { Color a = mat.color; return p => mat.color = Color.Lerp(a, endValue, p); });
        }

        public static Tweener DOColor(this Light light, Color endValue, float duration)
        {
            return new Tweener(duration, light, () => { Color a = light.color; return p => light.color = Color.Lerp(a, endValue, p); });
        }
    }
}
