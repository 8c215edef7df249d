/*
 * Pages shown one at a time. NextPage and PrePage move the current page within the first and last
 * page, show it, and report its index through StopMoveCall.
 */
using System;
using UnityEngine;

namespace HOF
{
    public class PageView : MonoBehaviour
    {
        public GameObject[] m_Pages;

        /// <summary>
        /// 每次翻页后回调当前页索引
        /// </summary>
        public Action<int> StopMoveCall;

        /// <summary>
        /// 当前页索引
        /// </summary>
        public int CurrentIndex { get; private set; }

        /// <summary>
        /// 只显示当前页
        /// </summary>
        public void ShowPageView()
        {
            for (int i = 0; i < m_Pages.Length; i++)
            {
                m_Pages[i].SetActive(i == CurrentIndex);
            }
        }

        public void NextPage()
        {
            MoveTo(CurrentIndex + 1);
        }

        public void PrePage()
        {
            MoveTo(CurrentIndex - 1);
        }

        void MoveTo(int index)
        {
            // 限制在第一页和最后一页之间
            CurrentIndex = Math.Max(0, Math.Min(index, m_Pages.Length - 1));
            ShowPageView();
            StopMoveCall?.Invoke(CurrentIndex);
        }
    }
}
