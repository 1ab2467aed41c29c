// Replacement for DOTween (DG.Tweening), not DOTween itself: tweens that move a transform or fade a sprite over
// the engine's frames in scaled time, and sequences of them, with only what the game's scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal bool complete;
        internal bool paused;
        internal TweenCallback onComplete;

        /// <summary> Sets the tween to the given time since its start; a duration of 0 or less ends at once. </summary>
        internal virtual void Goto(float t)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            Apply(duration <= 0 ? 1 : Math.Min(1, t / duration));
            if (t >= duration && !complete)
            {
                complete = true;
                onComplete?.Invoke();
            }
        }

        internal virtual void Begin()
        {
        }

        internal virtual void Apply(float progress)
        {
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 endValue;
        Vector3 startValue;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            DOTween.Add(this);
        }

        internal override void Begin()
        {
            startValue = getter();
        }

        internal override void Apply(float progress)
        {
            // The value moves linearly with progress here, while DOTween's default ease is
            // Ease.OutQuad, so in-between values differ from the library's.
            setter(startValue + (endValue - startValue) * progress);
        }
    }

    /// <summary> Appended tweens play one after another, inserted ones at their position; its own OnComplete comes last. </summary>
    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        public Sequence Append(Tween tween)
        {
            return Insert(duration, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            DOTween.active.Remove(tween);
            items.Add((atPosition, tween));
            duration = Math.Max(duration, atPosition + Math.Max(0, tween.duration));
            return this;
        }

        internal override void Goto(float t)
        {
            foreach (var (at, tween) in items.ToList())
            {
                if (t >= at && !tween.complete)
                {
                    tween.Goto(t - at);
                }
            }
            base.Goto(t);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Add(sequence);
            return sequence;
        }

        public static void PauseAll()
        {
            active.ForEach(t => t.paused = true);
        }

        public static void PlayAll()
        {
            active.ForEach(t => t.paused = false);
        }

        public static void KillAll()
        {
            active.Clear();
        }

        internal static void Add(Tween tween)
        {
            active.Add(tween);
            if (!Engine.ticks.Contains(Update))
            {
                Engine.ticks.Add(Update);
            }
        }

        static void Update()
        {
            foreach (var tween in active.Where(t => !t.paused).ToList())
            {
                tween.elapsed += Time.deltaTime;
                tween.Goto(tween.elapsed);
                if (tween.complete)
                {
                    active.Remove(tween);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here, while DOTween rounds the moved values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(() => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tweener(() => new Vector3(target.color.a, 0, 0), v =>
            {
                var color = target.color;
                color.a = v.x;
                target.color = color;
            }, new Vector3(endValue, 0, 0), duration);
        }
    }
}
