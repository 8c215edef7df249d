/*
 * Pauses the game while this window is open by setting Time.timeScale to 0 and pausing background
 * music, and resumes both on close; Init stretches the background to full screen.
 */
using UnityEngine;

namespace HOF
{
    /// <summary>
    /// 暂停界面
    /// </summary>
    public class Window_Pause : WindowBase
    {
        public RectTransform m_BgTrans;

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            m_BgTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        }

        public override void Open()
        {
            base.Open();
            Time.timeScale = 0f;
            Debug.Log("---------------游戏暂停了--------------");

            SoundManager.Instance.PauseBGM();
        }

        public override void Close()
        {
            base.Close();
            // Always restores 1, not whatever scale was in use before Open.
            Time.timeScale = 1f;
            Debug.Log("---------------游戏恢复了--------------");

            SoundManager.Instance.PlayBGM();
        }
        
    }
}
