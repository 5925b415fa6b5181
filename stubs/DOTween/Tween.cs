// Stands in for DOTween (DG.Tweening): a small tweening library written from the calls the game
// scripts make. This file holds the tween base class, the value tweener, the settings extensions
// and the enums.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T pNewValue);

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360 }

    /// <summary>
    /// Anything that plays over time: a value tweener or a sequence. A tween is driven by the
    /// hidden updater while it is top-level, or by its sequence once nested.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;        // length of one loop
        internal int loops = 1;         // -1 loops for ever
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart, onPlay, onComplete;
        internal bool isActive = true;  // false once killed
        internal bool isPlaying = true;
        internal bool isStarted, isComplete;
        internal float elapsed;         // time played, loops included
        private bool m_PlayPending = true;

        protected Tween()
        {
            DOTween.Add(this);
        }

        /// <summary>Length of the tween, loops included (infinity when it loops for ever).</summary>
        public float Duration()
        {
            if (duration <= 0) return 0;
            return loops < 0 ? float.PositiveInfinity : duration * loops;
        }

        internal bool IsTargetDestroyed
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        /// <summary>Reads the start values; called once, when the tween first plays.</summary>
        protected virtual void Startup() { }

        /// <summary>Applies the eased position (0..1) of the given loop.</summary>
        protected abstract void Apply(float position, int loop);

        /// <summary>
        /// Moves the tween to the given time (clamped to its length), starting it if needed and
        /// firing its callbacks.
        /// </summary>
        internal void Goto(float time)
        {
            if (!isStarted)
            {
                isStarted = true;
                Startup();
                onStart?.Invoke();
            }
            if (m_PlayPending)
            {
                m_PlayPending = false;
                onPlay?.Invoke();
            }
            float full = Duration();
            elapsed = Math.Clamp(time, 0, full);
            bool done = elapsed >= full;
            int loop = Math.Max(loops, 1) - 1;
            float fraction = 1;
            if (!done)
            {
                loop = (int)Math.Floor(elapsed / duration);
                fraction = Math.Clamp((elapsed - loop * duration) / duration, 0, 1);
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) fraction = 1 - fraction;
            Apply(EaseCurve.Evaluate(ease, fraction), loop);

            if (done && !isComplete)
            {
                isComplete = true;
                onComplete?.Invoke();
            }
            else if (!done)
            {
                isComplete = false;
            }
        }

        internal void Resume()
        {
            if (isPlaying) return;
            isPlaying = true;
            m_PlayPending = true;
        }

        internal void Pause()
        {
            isPlaying = false;
        }

        /// <summary>Jumps to the end as if played, then kills; endless loops are left running.</summary>
        internal void Complete()
        {
            if (!isActive || (loops < 0 && duration > 0)) return;
            Goto(Duration());
            Kill();
        }

        internal void Kill()
        {
            isActive = false;
            isPlaying = false;
            DOTween.Remove(this);
        }
    }

    /// <summary>
    /// Tweens one value. The startup function reads the start value when the tween first plays and
    /// returns the setter that applies an interpolation factor (0 = start, 1 = end, beyond 1 for
    /// incremental loops).
    /// </summary>
    public sealed class Tweener : Tween
    {
        private readonly Func<Action<float>> m_Startup;
        private Action<float> m_Apply;

        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = Math.Max(duration, 0);
            m_Startup = startup;
        }

        /// <summary>A float tween from the getter's value at startup to end.</summary>
        internal static Tweener FloatTo(object target, DOGetter<float> getter, DOSetter<float> setter,
            float end, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = getter();
                return k => setter(from + (end - from) * k);
            });
        }

        protected override void Startup()
        {
            if (!IsTargetDestroyed) m_Apply = m_Startup();
        }

        protected override void Apply(float position, int loop)
        {
            if (m_Apply == null || IsTargetDestroyed) return;
            m_Apply(loopType == LoopType.Incremental ? position + loop : position);
        }
    }

    /// <summary>Chainable settings; each returns the tween it was called on.</summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>On a sequence this eases the sequence's whole timeline.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>loops is the number of plays; -1 repeats for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>Called once, when the tween first starts.</summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        /// <summary>Called each time the tween starts playing, including after a pause.</summary>
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onPlay = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Resumes a paused tween; new tweens play by themselves anyway.</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            t.Resume();
            return t;
        }
    }
}
