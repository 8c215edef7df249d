// Plain stand-in for Unity's engine (no rendering): Object, Component, Behaviour, MonoBehaviour,
// coroutine yield types and the serialization attributes. Messages, coroutines and invokes are
// driven by UnityEngine.Engine.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

        // Unity's null rule: a destroyed object equals null.
        public static bool operator ==(Object x, Object y)
        {
            if ((object)x == null) return (object)y == null || y.m_Destroyed;
            if ((object)y == null) return x.m_Destroyed;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_Destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(GameObject obj) { Engine.Destroy(obj); }

        /// <summary>
        /// Builds a new tree from the original's view template instead of cloning the original
        /// object as it stands, as Unity does.
        /// </summary>
        public static GameObject Instantiate(GameObject original) { return ViewLoader.Instantiate(original, null); }
        public static GameObject Instantiate(GameObject original, Transform parent) { return ViewLoader.Instantiate(original, parent); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.ActiveObjects())
            {
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        /// <summary>
        /// Only the getter is overridden, so setting name on a component writes the component's own
        /// unread field, while Unity renames the GameObject.
        /// </summary>
        public override string name { get { return m_GameObject.name; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

        // Engine bookkeeping: Awake sent, OnEnable sent (without a later OnDisable), Start sent.
        internal bool m_Awoken, m_Live, m_Started;
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal double m_ResumeAt;     // scaled time (WaitForSeconds)
        internal int m_ResumeFrame;     // first frame in which it may go on
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>
    /// This interface has only OnAfterDeserialize; Unity's also requires OnBeforeSerialize.
    /// </summary>
    public interface ISerializationCallbackReceiver
    {
        void OnAfterDeserialize();
    }
}
