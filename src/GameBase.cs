/*
 * Base of every window: the shared touch switch (taps are refused while CanUITouch is false),
 * delayed actions through CoroutineManager, and the conversion of a UI element's point into
 * UIRoot's space.
 */
using System;
using UnityEngine;

namespace HOF
{
    public class GameBase : MonoBehaviour
    {
        /// <summary>
        /// 界面是否可以点击
        /// </summary>
        public static bool CanUITouch = true;

        /// <summary>
        /// 延时执行；协程跑在 CoroutineManager 上，窗口隐藏后仍会执行
        /// </summary>
        public void DelayStart(float time, Action action)
        {
            CoroutineManager.Instance.DelayStart(time, action);
        }

        /// <summary>
        /// 目标的位置转换为 UIRoot 下的本地坐标
        /// </summary>
        public static Vector2 UIPointConvert(RectTransform target, Camera cam)
        {
            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(cam, target.position);
            Vector2 v;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(UIRoot.Instance.transform as RectTransform, screenPos, cam, out v);
            return v;
        }
    }
}
