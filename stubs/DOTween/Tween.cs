// Stand-in for DOTween (DG.Tweening), the tween library: tweens, sequences and the runner that steps them.
// Plain linear tweens over scaled game time (Time.deltaTime), stepped from the Update of a
// MonoBehaviour on the GameObject "[DOTween]", made on first use and remade after it is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear }
    public enum LoopType { Restart }
    public enum RotateMode { LocalAxisAdd }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            var s = new Sequence();
            TweenRunner.Add(s);
            return s;
        }
    }

    public abstract class Tween
    {
        internal float m_DelayLeft;
        internal int m_Loops = 1;          // -1: forever
        internal TweenCallback m_OnComplete;
        internal bool m_Playing = true;
        internal bool m_Started;
        internal bool m_InSequence;
        internal float m_Pos;              // time within the current loop, 0..Duration

        internal abstract float Duration { get; }
        internal abstract bool TargetAlive { get; }
        internal abstract void Begin();              // captures the start value
        internal abstract void Apply(float time);    // sets the value at that time of one loop

        // One frame of a tween that runs on its own; true when it is to be dropped.
        internal bool Step(float dt)
        {
            if (!TargetAlive) return true;
            if (!m_Playing) return false;

            if (m_DelayLeft > 0f)
            {
                m_DelayLeft -= dt;
                if (m_DelayLeft > 0f) return false;
                dt = -m_DelayLeft;
                m_DelayLeft = 0f;
            }
            if (!m_Started) { m_Started = true; Begin(); }

            float dur = Duration;
            m_Pos += dt;
            while (m_Pos >= dur)
            {
                if (m_Loops < 0)
                {
                    Apply(dur);
                    if (dur <= 0f) { m_Pos = 0f; return false; }
                    m_Pos -= dur;
                }
                else
                {
                    m_Pos = dur;
                    Apply(dur);
                    TweenRunner.Remove(this);
                    m_OnComplete?.Invoke();
                    return true;
                }
            }
            Apply(m_Pos);
            return false;
        }
    }

    public abstract class Tweener : Tween { }

    // A tweener of one value of type T on a target object.
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly UnityEngine.Object m_Target;
        readonly Func<T> m_Get;
        readonly Action<T> m_Set;
        readonly Func<T, T> m_EndFromStart;
        readonly Func<T, T, float, T> m_Lerp;
        readonly float m_Duration;
        T m_Start, m_End;

        internal ValueTweener(UnityEngine.Object target, Func<T> get, Action<T> set, Func<T, T> endFromStart,
            Func<T, T, float, T> lerp, float duration)
        {
            m_Target = target; m_Get = get; m_Set = set; m_EndFromStart = endFromStart; m_Lerp = lerp;
            m_Duration = Math.Max(0f, duration);
        }

        internal override float Duration => m_Duration;
        internal override bool TargetAlive => !(m_Target == null);
        internal override void Begin()
        {
            m_Start = m_Get();
            m_End = m_EndFromStart(m_Start);
        }
        internal override void Apply(float time)
        {
            if (time >= m_Duration) m_Set(m_End);
            else m_Set(m_Lerp(m_Start, m_End, time / m_Duration));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> m_Items = new List<KeyValuePair<float, Tween>>();

        internal Sequence() { }

        internal void Add(float atPosition, Tween t)
        {
            TweenRunner.Remove(t);
            t.m_InSequence = true;
            m_Items.Add(new KeyValuePair<float, Tween>(Math.Max(0f, atPosition), t));
        }

        internal override float Duration
        {
            get
            {
                float d = 0f;
                foreach (var it in m_Items) d = Math.Max(d, it.Key + it.Value.Duration);
                return d;
            }
        }

        internal override bool TargetAlive
        {
            get
            {
                foreach (var it in m_Items) if (!it.Value.TargetAlive) return false;
                return true;
            }
        }

        internal override void Begin() { }

        internal override void Apply(float time)
        {
            // Each inserted tween starts at its insert time.
            foreach (var it in m_Items.ToArray())
            {
                var t = it.Value;
                float local = time - it.Key;
                if (local < 0f) continue;
                if (!t.m_Started) { t.m_Started = true; t.Begin(); }
                t.Apply(Math.Min(local, t.Duration));
            }
        }
    }

    // Keeps the running tweens and steps them each frame.
    internal static class TweenRunner
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static TweenHost s_Host;

        internal static void Add(Tween t)
        {
            if (s_Host == null)
            {
                // First use, or the old host was destroyed (e.g. Engine.Reset): its tweens go with it.
                s_Tweens.Clear();
                var go = new GameObject("[DOTween]");
                s_Host = go.AddComponent<TweenHost>();
            }
            s_Tweens.Add(t);
        }

        internal static void Remove(Tween t) { s_Tweens.Remove(t); }

        internal static void Step(float dt)
        {
            foreach (var t in s_Tweens.ToArray())
            {
                if (!s_Tweens.Contains(t)) continue;
                if (t.Step(dt)) s_Tweens.Remove(t);
            }
        }
    }

    internal sealed class TweenHost : MonoBehaviour
    {
        void Update()
        {
            TweenRunner.Step(Time.deltaTime);
        }
    }
}
