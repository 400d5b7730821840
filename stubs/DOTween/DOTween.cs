// Stand-in for DOTween (DG.Tweening), which no registry here serves: a small working replacement with
// only the members that the project calls. Tweens interpolate over the frames that the engine
// stand-in runs (Player calls DOTween.Update), and stop when their target is destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal bool unscaled, killed;
        internal AnimationCurve ease;
        internal TweenCallback onComplete, onUpdate;
        internal Func<Action<float>> setup;
        Action<float> apply;

        internal virtual bool TargetGone => !ReferenceEquals(target, null) && target == null;
        internal float Span => duration * Math.Max(loops, 1);

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) { GotoLocal(duration); onComplete?.Invoke(); }
            killed = true;
        }

        /// <summary>
        /// Does nothing here, because tweens run as soon as they are created and this stub has no
        /// pausing; DOTween's Play resumes a paused tween.
        /// </summary>
        public void Play() { }

        /// <summary>Moves on by dt; true once the last loop has ended.</summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            bool finished = loops >= 0 && elapsed >= Span;
            GotoLocal(finished ? duration : duration > 0 ? elapsed % duration : duration);
            onUpdate?.Invoke();
            return finished;
        }

        /// <summary>Shows the tween at time t of one loop; it takes its start values the first time.</summary>
        internal virtual void GotoLocal(float t)
        {
            if (apply == null) apply = setup();
            float p = duration > 0 ? Mathf.Clamp01(t / duration) : 1;
            apply(ease != null ? ease.Evaluate(p) : p * (2 - p));
        }
    }

    public class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastAt;

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastAt, t);

        Sequence Insert(float at, Tween t)
        {
            DOTween.active.Remove(t);
            items.Add((at, t));
            lastAt = at;
            duration = Math.Max(duration, at + t.Span);
            return this;
        }

        internal override bool TargetGone => items.Any(i => i.tween.TargetGone);

        /// <summary>
        /// Children are only posed at their local time, so their own OnComplete and OnUpdate
        /// callbacks never fire here, while DOTween calls the callbacks of tweens nested in a
        /// sequence.
        /// </summary>
        internal override void GotoLocal(float t)
        {
            foreach (var (at, tween) in items)
                if (t >= at) tween.GotoLocal(Mathf.Min(t - at, tween.duration));
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Add(new Tweener(), null, duration, () => { int start = getter(); return p => setter((int)Math.Round(start + (endValue - start) * p)); });

        public static Sequence Sequence() => Add(new Sequence(), null, 0, null);

        internal static T Add<T>(T t, UnityEngine.Object target, float duration, Func<Action<float>> setup) where T : Tween
        {
            t.target = target;
            t.duration = duration;
            t.setup = setup;
            active.Add(t);
            return t;
        }

        /// <summary>Runs once a frame, from the engine stand-in.</summary>
        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || t.TargetGone) { t.killed = true; continue; }
                if (t.Advance(t.unscaled ? unscaledDeltaTime : deltaTime))
                {
                    t.killed = true;
                    t.onComplete?.Invoke();
                }
            }
            active.RemoveAll(t => t.killed);
        }

        internal static void KillAll() => active.Clear();
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        /// <summary>true: runs on unscaled time, so it goes on while the game is paused.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.ease = curve; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Move(Transform tr, float d, Func<Vector3, float, Vector3> at) =>
            DOTween.Add(new Tweener(), tr, d, () => { Vector3 start = tr.localPosition; return p => tr.localPosition = at(start, p); });

        public static Tweener DOLocalMove(this Transform tr, Vector3 end, float d) => Move(tr, d, (s, p) => Vector3.LerpUnclamped(s, end, p));
        public static Tweener DOLocalMoveX(this Transform tr, float end, float d) => Move(tr, d, (s, p) => new Vector3(s.x + (end - s.x) * p, s.y, s.z));
        public static Tweener DOLocalMoveY(this Transform tr, float end, float d) => Move(tr, d, (s, p) => new Vector3(s.x, s.y + (end - s.y) * p, s.z));

        /// <summary>Moves to end while jumping numJumps times, each up to jumpPower above the line.</summary>
        public static Tweener DOLocalJump(this Transform tr, Vector3 end, float jumpPower, int numJumps, float d) =>
            Move(tr, d, (s, p) => { float f = p * numJumps % 1; return Vector3.LerpUnclamped(s, end, p) + Vector3.up * jumpPower * 4 * f * (1 - f); });

        /// <summary>Jumps to a random offset of up to strength vibrato times, back at the start at the end.</summary>
        public static Tweener DOShakePosition(this Transform tr, float d, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            // randomness and snapping are ignored: each step picks a fully random direction in the
            // x-y plane and nothing is rounded, unlike DOTween, which limits each change of
            // direction by randomness and snaps to whole numbers when snapping is true.
            int step = -1;
            Vector3 offset = Vector3.zero;
            return Move(tr, d, (s, p) =>
            {
                if (p >= 1) return s;
                if ((int)(p * vibrato) != step)
                {
                    step = (int)(p * vibrato);
                    float a = UnityEngine.Random.Range(0, 2 * Mathf.PI);
                    offset = new Vector3(Mathf.Cos(a), Mathf.Sin(a)) * strength;
                }
                return s + offset * (fadeOut ? 1 - p : 1);
            });
        }

        public static Tweener DOScale(this Transform tr, Vector3 end, float d) =>
            DOTween.Add(new Tweener(), tr, d, () => { Vector3 start = tr.localScale; return p => tr.localScale = Vector3.LerpUnclamped(start, end, p); });

        /// <summary>Swings the scale by punch, fading out, and ends where it began.</summary>
        public static Tweener DOPunchScale(this Transform tr, Vector3 punch, float d) =>
            DOTween.Add(new Tweener(), tr, d, () => { Vector3 start = tr.localScale; return p => tr.localScale = start + punch * Mathf.Sin(p * 4 * Mathf.PI) * (1 - p); });

        public static Tweener DOFade(this CanvasGroup cg, float end, float d) =>
            DOTween.Add(new Tweener(), cg, d, () => { float start = cg.alpha; return p => cg.alpha = start + (end - start) * p; });
    }
}
