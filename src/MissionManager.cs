/*
 * Opens and closes the scene of the chapter being played. A chapter opens at its saved exit scene
 * (DataMgr.ExitSceneName), or at "MainPanel" when none is saved. The scenes themselves are not part
 * of this code, so a scene is a blank object of that name under UIRoot, behind the windows.
 */
using UnityEngine;

namespace HOF
{
    public class MissionManager : MonoBehaviour
    {
        public static MissionManager Instance { get; private set; }

        /// <summary>
        /// 当前打开的场景，没有为 null
        /// </summary>
        public GameObject NowOpenScene;

        void Awake()
        {
            Instance = this;
        }

        public void OpenMission(MissionName mission)
        {
            ClearAll();

            string sceneName = DataMgr.ExitSceneName;
            if (string.IsNullOrEmpty(sceneName))
            {
                sceneName = "MainPanel";
            }
            Debug.Log("打开章节 " + mission + " 场景 " + sceneName);

            NowOpenScene = new GameObject(sceneName);
            NowOpenScene.transform.SetParent(UIRoot.Instance.transform, false);
            // 放在最底层，窗口显示在它上面
            NowOpenScene.transform.SetAsFirstSibling();
        }

        /// <summary>
        /// 关闭当前场景
        /// </summary>
        public void ClearAll()
        {
            if (NowOpenScene != null)
            {
                Destroy(NowOpenScene);
            }
            NowOpenScene = null;
        }
    }
}
