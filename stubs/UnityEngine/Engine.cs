// Plain stand-in for Unity's engine (no rendering): the scene and the frame runner. Engine is
// not one of Unity's classes: it runs simulated time in 1/30 s frames (Start, Update, coroutines,
// invokes), prints the active scene as indented text and resets the scene for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>Exceptions thrown by messages, coroutines and invokes since the last Reset
        /// (each is also printed, as Unity logs them and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double s_Time;
        internal static int s_Frame;
        const double Eps = 1e-6;

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Name;
            public MethodInfo Method;
            public double Due;
            public float Rate;
            public bool Cancelled;
        }

        /// <summary>One frame: Start for new behaviours, Update, coroutines, invokes.</summary>
        public static void Frame()
        {
            s_Frame++;
            // Each frame is exactly 1/30 s times timeScale of simulated time, where Unity uses the
            // measured time of the last frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            s_Time += Time.deltaTime;

            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour mb) behaviours.Add(mb);

            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.m_Live || mb.m_Started) continue;
                mb.m_Started = true;
                if (Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
            }
            // Only Start and Update are sent; Unity also sends FixedUpdate and LateUpdate, which
            // this runner never calls.
            foreach (MonoBehaviour mb in behaviours)
                if (mb.m_Live && mb.m_Started) Send(mb, "Update");

            foreach (Coroutine co in s_Coroutines.ToArray()) Step(co);
            s_Coroutines.RemoveAll(co => co.m_Done);

            foreach (InvokeEntry inv in s_Invokes.ToArray())
            {
                if (inv.Cancelled) continue;
                if (s_Time + Eps < inv.Due) continue;
                if (inv.Rate > 0f) inv.Due += inv.Rate; else inv.Cancelled = true;
                Call(inv.Owner, inv.Method);
            }
            s_Invokes.RemoveAll(inv => inv.Cancelled);
        }

        /// <summary>round(seconds * 30) frames.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>The active scene, one line per active object, two spaces of indent per depth.</summary>
        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in s_Roots.ToArray())
                if (go.m_ActiveSelf) DumpObject(sb, go, 0);
            return sb.ToString();
        }

        static void DumpObject(StringBuilder sb, GameObject go, int depth)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.m_Components)
            {
                if (c is Text t) sb.Append(" \"").Append((t.text ?? "").Replace("\n", "\\n")).Append('"');
                else if (c is Image img && img.sprite != null) sb.Append(" [").Append(img.sprite.name).Append(']');
                else if (c is InputField f) sb.Append(" <input: ").Append(f.text).Append('>');
                else if (c is AudioSource a && a.clip != null) sb.Append(" (music: ").Append(a.clip.name).Append(' ').Append(a.State).Append(')');
            }
            sb.Append('\n');
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) DumpObject(sb, child.m_GameObject, depth + 1);
        }

        /// <summary>Destroys every object (OnDisable/OnDestroy), clears the scene, coroutines and
        /// invokes; time back to 0, timeScale 1.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Roots.ToArray()) Destroy(go);
            s_Roots.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Time = 0;
            s_Frame = 0;
            Time.timeScale = 1f;
            Time.deltaTime = FrameTime;
            Exceptions.Clear();
        }

        // ---- scene ----

        internal static void AddRoot(GameObject go) { go.m_InScene = true; s_Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); go.m_InScene = false; }

        /// <summary>Every object active in the hierarchy, parents first (a snapshot).</summary>
        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in s_Roots.ToArray()) AddActive(go, list);
            return list;
        }

        static void AddActive(GameObject go, List<GameObject> list)
        {
            if (!go.m_ActiveSelf || go.m_Destroyed) return;
            list.Add(go);
            foreach (Transform child in go.transform.m_Children) AddActive(child.m_GameObject, list);
        }

        static void Subtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.m_Children) Subtree(child.m_GameObject, list);
        }

        // ---- messages ----

        /// <summary>go just became active (or inactive) in the hierarchy: Awake/OnEnable (OnDisable)
        /// down its subtree.</summary>
        internal static void Propagate(GameObject go, bool active)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (go.activeInHierarchy != active) return;
                if (active) Activate(c); else Deactivate(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.activeInHierarchy == active) Propagate(child.m_GameObject, active);
        }

        internal static void Activate(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, "Awake");
                if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy) return;
            }
            if (!c.m_Live)
            {
                c.m_Live = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            if (c.m_Live)
            {
                c.m_Live = false;
                Send(c, "OnDisable");
            }
            if (c is MonoBehaviour mb) StopCoroutines(mb);
        }

        internal static void Destroy(GameObject go)
        {
            if (go == null || go.m_Dying) return;
            var all = new List<GameObject>();
            Subtree(go, all);
            foreach (GameObject g in all) g.m_Dying = true;
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray()) Deactivate(c);
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray())
                    if (c.m_Awoken) Send(c, "OnDestroy");
            go.transform.Detach();
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components) Kill(c);
            }
        }

        static void Kill(Component c)
        {
            c.m_Destroyed = true;
            c.m_Live = false;
            if (c is MonoBehaviour mb) { StopCoroutines(mb); CancelInvoke(mb, null); }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) { found = m; break; }
            s_Methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a parameterless message by name (private ones too) on a MonoBehaviour.</summary>
        static object Send(Component c, string name)
        {
            if (!(c is MonoBehaviour)) return null;
            MethodInfo m = FindMethod(c.GetType(), name);
            return m == null ? null : Call(c, m);
        }

        static object Call(Component c, MethodInfo m)
        {
            try { return m.Invoke(c, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
                if (ReferenceEquals(co.m_Owner, owner)) co.m_Done = true;
        }

        static void Step(Coroutine co)
        {
            if (co.m_Done) return;
            if (s_Frame < co.m_ResumeFrame || s_Time + Eps < co.m_ResumeAt) return;
            Advance(co);
        }

        /// <summary>Runs the routine to its next yield and works out when it goes on.</summary>
        static void Advance(Coroutine co)
        {
            co.m_ResumeAt = 0;
            co.m_ResumeFrame = s_Frame + 1;   // anything else yielded (null, an int...) waits one frame
            bool more;
            try { more = co.m_Routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more) { co.m_Done = true; return; }
            if (co.m_Done) return;
            object y = co.m_Routine.Current;
            // Unity gives special waits to a yielded Coroutine, WaitUntil or WaitForEndOfFrame;
            // here only WaitForSeconds is recognised.
            if (y is WaitForSeconds w) co.m_ResumeAt = s_Time + w.m_Seconds;
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            MethodInfo m = FindMethod(owner.GetType(), name);
            s_Invokes.Add(new InvokeEntry { Owner = owner, Name = name, Method = m, Due = s_Time + time, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry inv in s_Invokes)
                if (ReferenceEquals(inv.Owner, owner) && (name == null || inv.Name == name)) inv.Cancelled = true;
        }
    }
}
