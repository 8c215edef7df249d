/*
 * Makes each window once from its view Resources/Window/<WindowName> under UIRoot, keeps it by name,
 * opens it, hands it out and closes it (optionally destroying it so that the next open makes it
 * anew).
 */
using System.Collections.Generic;
using UnityEngine;

namespace HOF
{
    public class WindowManager : MonoBehaviour
    {
        public static WindowManager Instance;

        Dictionary<WindowName, WindowBase> m_Windows = new Dictionary<WindowName, WindowBase>();

        void Awake()
        {
            Instance = this;
        }

        public T OpenWindow<T>(WindowName name) where T : WindowBase
        {
            T win = GetWindow<T>(name);
            if (win == null)
            {
                GameObject go = Instantiate(Resources.Load<GameObject>("Window/" + name), UIRoot.Instance.transform);
                go.name = name.ToString();
                win = go.GetComponent<T>();
                m_Windows[name] = win;
                win.Init(name);
            }
            win.Open();
            return win;
        }

        /// <summary>
        /// 已创建的窗口，没有（或已销毁）返回 null
        /// </summary>
        public T GetWindow<T>(WindowName name) where T : WindowBase
        {
            if (m_Windows.TryGetValue(name, out WindowBase win) && win != null)
            {
                return win as T;
            }
            return null;
        }

        public void CloseWindow(WindowName name, bool destroy)
        {
            WindowBase win = GetWindow<WindowBase>(name);
            if (win == null)
            {
                return;
            }
            win.Close();
            if (destroy)
            {
                Destroy(win.gameObject);
                m_Windows.Remove(name);
            }
        }
    }
}
