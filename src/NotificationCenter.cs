/*
 * A simple message board: observers register an action under a NotificationName, and a post calls
 * every action registered under that name, in the order they were added.
 */
using System;
using System.Collections.Generic;

namespace HOF
{
    public class NotificationCenter
    {
        private static NotificationCenter m_Instance;

        public static NotificationCenter Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new NotificationCenter();
                }
                return m_Instance;
            }
        }

        private class Observer
        {
            public Action<object> m_Action;
            public object m_Target;
            public NotificationName m_Name;
        }

        private List<Observer> m_Observers = new List<Observer>();

        public void addObserver(Action<object> action, object observer, NotificationName name)
        {
            m_Observers.Add(new Observer() { m_Action = action, m_Target = observer, m_Name = name });
        }

        /// <summary>
        /// 移除该对象注册的全部监听
        /// </summary>
        public void RemoveObserver(object observer)
        {
            m_Observers.RemoveAll(o => o.m_Target == observer);
        }

        public void PostNotification(NotificationName name, object data = null)
        {
            foreach (var o in m_Observers)
            {
                if (o.m_Name != name)
                {
                    continue;
                }
                o.m_Action?.Invoke(data);
            }
        }
    }
}
