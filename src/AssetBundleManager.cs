/*
 * Loads assets by bundle and name. The bundles are folders under Resources: bundle/name.
 */
using UnityEngine;

namespace HOF
{
    public class AssetBundleManager
    {
        private static AssetBundleManager m_Instance;

        public static AssetBundleManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new AssetBundleManager();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// 没有这个资源为 null
        /// </summary>
        public T LoadAsset<T>(AssetBundleNames bundle, string name) where T : UnityEngine.Object
        {
            return Resources.Load<T>(bundle + "/" + name);
        }
    }
}
