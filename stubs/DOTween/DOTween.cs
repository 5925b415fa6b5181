// Stands in for DOTween (DG.Tweening): the static entry point, the list of top-level tweens and
// the hidden MonoBehaviour that advances them every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenUpdater updater;

        /// <summary>Tweens a float from the getter's value (read when it starts) to end.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweener.FloatTo(null, getter, setter, endValue, duration);
        }

        /// <summary>Tweens an int; the in-between values are rounded.</summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Tweener.FloatTo(null, () => getter(), x => setter(Mathf.RoundToInt(x)), endValue, duration);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static void KillAll()
        {
            foreach (Tween t in Snapshot()) t.Kill();
        }

        public static void PauseAll()
        {
            foreach (Tween t in Snapshot()) t.Pause();
        }

        public static void PlayAll()
        {
            foreach (Tween t in Snapshot()) t.Resume();
        }

        /// <summary>Jumps every tween to its end (endless loops excepted) and kills it.</summary>
        public static void CompleteAll()
        {
            foreach (Tween t in Snapshot()) t.Complete();
        }

        /// <summary>Kills the top-level tweens whose target is the given object.</summary>
        public static void Kill(object target)
        {
            foreach (Tween t in TweensOf(target)) t.Kill();
        }

        /// <summary>The top-level tweens of a target; nested ones belong to their sequence.</summary>
        internal static Tween[] TweensOf(object target)
        {
            return Array.FindAll(Snapshot(), t => t.target != null && ReferenceEquals(t.target, target));
        }

        /// <summary>A copy of the top-level list, safe to walk while tweens come and go.</summary>
        private static Tween[] Snapshot()
        {
            // A destroyed updater means every object went away: the old tweens go with it.
            if (updater == null) tweens.Clear();
            return tweens.ToArray();
        }

        /// <summary>Registers a new tween, first (re)creating the updater if it is missing.</summary>
        internal static void Add(Tween t)
        {
            if (updater == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                updater = go.AddComponent<DOTweenUpdater>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        /// <summary>Advances every playing top-level tween; those added meanwhile wait a frame.</summary>
        internal static void Update(float deltaTime)
        {
            foreach (Tween t in Snapshot())
            {
                if (!t.isActive) continue;
                if (t.IsTargetDestroyed)
                {
                    t.Kill();
                    continue;
                }
                if (!t.isPlaying) continue;
                t.Goto(t.elapsed + deltaTime);
                if (t.isComplete) t.Kill();
            }
        }
    }

    /// <summary>The hidden object that updates the tweens on scaled time.</summary>
    internal sealed class DOTweenUpdater : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
