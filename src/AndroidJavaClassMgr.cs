/*
 * Calls into the Android side of the app; here only the app version, which Application knows.
 */
using UnityEngine;

namespace HOF
{
    public class AndroidJavaClassMgr
    {
        private static AndroidJavaClassMgr m_Instance;

        public static AndroidJavaClassMgr Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new AndroidJavaClassMgr();
                }
                return m_Instance;
            }
        }

        public string GetAppVer()
        {
            return Application.version;
        }
    }
}
