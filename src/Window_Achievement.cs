/*
 * Lists the achievements, one a line, with how many are done; opening it clears the achievement
 * red dot.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace HOF
{
    /// <summary>
    /// 成就
    /// </summary>
    public class Window_Achievement : WindowBase
    {
        public Text m_CountText;            // 完成数
        public Text m_ListText;             // 成就列表

        public override void Open()
        {
            base.Open();

            var list = AchievementMgr.Instance.GetAchieveList();
            StringBuilder sb = new StringBuilder();
            foreach (var item in list)
            {
                if (sb.Length > 0)
                {
                    sb.Append('\n');
                }
                sb.Append(item.ID).Append(' ').Append(item.Name);
            }
            m_ListText.text = sb.ToString();
            m_CountText.text = "成就收集(" + AchievementMgr.Instance.GetAchieveOkCount() + "/" + list.Count + ")";

            GameDataManager.AchievementDot = 0;
        }
    }
}
