/*
 * The bar shown over a chapter: the day of the chapter being played and a settings button. The
 * settings it opens keep their home, day and room controls (no SetHome, unlike the title screen).
 */
using UnityEngine;
using UnityEngine.UI;

namespace HOF
{
    /// <summary>
    /// 关卡内通用界面
    /// </summary>
    public class Window_Common : WindowBase
    {
        public Text m_TitleText;            // 第几天

        public override void Open()
        {
            base.Open();
            RefreshLanguageText();
        }

        public void RefreshLanguageText()
        {
            m_TitleText.text = "第 " + GameDataManager.LastMission + " 天";
        }

        public void Btn_Setting()
        {
            SoundManager.PlayClickEffect();
            WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
        }

        public static Window_Common OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
        }

        public static void CloseWindow()
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Common, false);
        }
    }
}
