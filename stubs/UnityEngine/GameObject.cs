// Plain stand-in for Unity's engine (no rendering): GameObject and the transform hierarchy.
// Every transform is a RectTransform; position = parent.position + localPosition (no rotation
// or scale).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;                         // a root of the scene
        internal bool m_Dying;                           // Destroy under way (OnDisable/OnDestroy)
        internal Newtonsoft.Json.Linq.JObject m_View;    // set on a view template (Resources.Load)
        readonly RectTransform m_Transform;

        public GameObject(string name) : this(name, false) { }

        /// <summary>detached: not in the scene (a template, or a view being built).</summary>
        internal GameObject(string name, bool detached)
        {
            this.name = name;
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!detached) Engine.AddRoot(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return p == null ? m_InScene : p.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            if (activeInHierarchy != before) Engine.Propagate(this, !before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t && !c.m_Destroyed) return t;
            return default(T);
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Vector3 m_LocalScale = Vector3.one;
        Vector3 m_LocalEulerAngles;

        internal Transform() { }

        public Transform parent { get { return m_Parent; } }
        public int childCount { get { return m_Children.Count; } }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalEulerAngles; } set { m_LocalEulerAngles = value; } }

        /// <summary>
        /// Read-only in this stub; Unity's position also has a setter.
        /// </summary>
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
        }

        /// <summary>
        /// worldPositionStays is ignored: localPosition is kept as it is, so the world position
        /// moves with the new parent, which Unity does only when the flag is false.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            GameObject go = m_GameObject;
            if (go.m_Destroyed || (ReferenceEquals(parent, m_Parent) && parent is not null)) return;
            bool before = go.activeInHierarchy;
            Detach();
            if (parent == null) Engine.AddRoot(go);
            else { m_Parent = parent; parent.m_Children.Add(this); }
            if (go.activeInHierarchy != before) Engine.Propagate(go, !before);
        }

        /// <summary>Takes it out of its parent's children or out of the scene's roots.</summary>
        internal void Detach()
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else if (m_GameObject.m_InScene) Engine.RemoveRoot(m_GameObject);
            m_Parent = null;
        }

        public void SetAsLastSibling() { Move(int.MaxValue); }
        public void SetAsFirstSibling() { Move(0); }
        public int GetSiblingIndex() { return m_Parent.m_Children.IndexOf(this); }

        void Move(int index)
        {
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Math.Min(index, m_Parent.m_Children.Count), this);
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// cam is ignored and the point comes back unchanged; Unity projects the point through cam
        /// when one is given.
        /// </summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return worldPoint; }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public class Camera : Component { }
}
