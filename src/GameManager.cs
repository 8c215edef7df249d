/*
 * The start of the game. Awake adds the window, sound and mission managers to this object; Start
 * loads the saves, starts analytics, makes UIRoot and opens the title screen. BackToStart leaves a
 * chapter for the title screen, and a pause of the application opens the pause window.
 */
using UnityEngine;

namespace HOF
{
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance;

        void Awake()
        {
            Instance = this;

            gameObject.AddComponent<WindowManager>();
            gameObject.AddComponent<SoundManager>();
            gameObject.AddComponent<MissionManager>();
        }

        void Start()
        {
            GameDataManager.Init();
            GameAnalysis.Init();

            Instantiate(Resources.Load<GameObject>("Window/UIRoot"));

            Window_Start.OpenWindow();
        }

        /// <summary>
        /// 返回开始界面
        /// </summary>
        public void BackToStart()
        {
            MissionManager.Instance.ClearAll();
            Window_Common.CloseWindow();
            Window_Bag.CloseWindow();
            Window_Start.OpenWindow();
        }

        private void OnApplicationPause(bool pause)
        {
            // 切到后台时打开暂停界面，关闭按钮恢复
            if (pause)
            {
                WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
            }
        }
    }
}
