// Stands in for DOTween (DG.Tweening): the sequence, a timeline of nested tweens, intervals and
// callbacks that it drives itself.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        /// <summary>A nested tween or a callback placed at a time of the timeline.</summary>
        private sealed class Entry
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
        }

        // Kept sorted by time; items at the same time keep the order they were added in.
        private readonly List<Entry> m_Entries = new List<Entry>();
        private float m_LastAppend;     // start of the last appended item, used by Join
        private float m_Previous = -1;  // timeline position of the last update (-1 before any)
        private int m_Loop;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            m_LastAppend = duration;
            return Insert(duration, t);
        }

        /// <summary>Starts t with the last appended item (tween, interval or callback).</summary>
        public Sequence Join(Tween t)
        {
            return Insert(m_LastAppend, t);
        }

        public Sequence Insert(float time, Tween t)
        {
            Nest(t);
            Add(new Entry { time = time, tween = t });
            duration = Math.Max(duration, time + t.Duration());
            return this;
        }

        /// <summary>Puts t at the start and shifts everything else by its length.</summary>
        public Sequence Prepend(Tween t)
        {
            Nest(t);
            float shift = t.Duration();
            foreach (Entry e in m_Entries) e.time += shift;
            m_Entries.Insert(0, new Entry { tween = t });
            m_LastAppend += shift;
            duration += shift;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            m_LastAppend = duration;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            m_LastAppend = duration;
            return InsertCallback(duration, callback);
        }

        public Sequence InsertCallback(float time, TweenCallback callback)
        {
            Add(new Entry { time = time, callback = callback });
            duration = Math.Max(duration, time);
            return this;
        }

        /// <summary>Takes t off the top-level list so that only this sequence drives it.</summary>
        private static void Nest(Tween t)
        {
            DOTween.Remove(t);
            if (t.loops < 0) t.loops = 1;
        }

        private void Add(Entry entry)
        {
            int i = m_Entries.Count;
            while (i > 0 && m_Entries[i - 1].time > entry.time) i--;
            m_Entries.Insert(i, entry);
        }

        protected override void Apply(float position, int loop)
        {
            // A new Restart or Incremental loop rewinds the timeline; a Yoyo loop just turns back.
            if (loop != m_Loop)
            {
                m_Loop = loop;
                if (loopType != LoopType.Yoyo)
                {
                    Backward(-1);
                    m_Previous = -1;
                }
            }
            float time = position * duration;
            if (time >= m_Previous) Forward(time);
            else Backward(time);
            m_Previous = time;
        }

        /// <summary>Plays every item reached by time, in timeline order.</summary>
        private void Forward(float time)
        {
            for (int i = 0; i < m_Entries.Count && isActive; i++)
            {
                Entry e = m_Entries[i];
                if (e.time > time) break;
                if (e.callback != null)
                {
                    if (e.time > m_Previous) e.callback();
                }
                else if (!e.tween.isComplete)
                {
                    e.tween.Goto(time - e.time);
                }
            }
        }

        /// <summary>Winds started items back to time, last ones first.</summary>
        private void Backward(float time)
        {
            for (int i = m_Entries.Count - 1; i >= 0; i--)
            {
                Tween t = m_Entries[i].tween;
                float local = time - m_Entries[i].time;
                if (t == null || !t.isStarted || local >= t.elapsed) continue;
                // A zero-length tween has nothing to wind back; it only has to play again.
                if (t.duration <= 0) t.isComplete = false;
                else t.Goto(local);
            }
        }
    }
}
