/*
 * The item bag shown beside a chapter; it only opens and closes with the chapter.
 */
using UnityEngine;

namespace HOF
{
    /// <summary>
    /// 背包
    /// </summary>
    public class Window_Bag : WindowBase
    {
        public static Window_Bag OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public static void CloseWindow()
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Bag, false);
        }
    }
}
