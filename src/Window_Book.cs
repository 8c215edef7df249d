/*
 * Lists the diaries the player has found, one name a line; opening it clears the diary red dot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HOF
{
    /// <summary>
    /// 日记
    /// </summary>
    public class Window_Book : WindowBase
    {
        public Text m_ListText;             // 日记列表

        public override void Open()
        {
            base.Open();

            List<string> names = new List<string>();
            foreach (BookItemData item in GameDataManager.GetBooks().FindAll(b => b.IsGet > 0))
            {
                names.Add(item.Name);
            }
            m_ListText.text = string.Join("\n", names);

            GameDataManager.DiaryDot = 0;
        }

        public static Window_Book OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Book>(WindowName.Window_Book);
        }
    }
}
