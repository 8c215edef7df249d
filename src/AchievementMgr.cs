/*
 * The achievements: the list comes from the table Resources/Data/Achievement.json; the done ones
 * are kept in the save file SaveAchievement (JSON of a SerializationDictionary, id -> "1").
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HOF
{
    /// <summary>
    /// Serves the achievement table and the count of finished achievements through one lazily
    /// created instance. The table is parsed on the first GetAchieveList call and kept for later
    /// calls. The finished count reads the save file again on every call, so a change to the file
    /// shows at once. Clear deletes only that file, and the cached table stays.
    /// </summary>
    public class AchievementMgr
    {
        private static AchievementMgr m_Instance;

        public static AchievementMgr Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new AchievementMgr();
                }
                return m_Instance;
            }
        }

        private const string SaveFileName = "SaveAchievement";

        // 数据表的 JSON 外层
        [Serializable]
        public class AchievementTable
        {
            public List<AchievementData> Achievements = new List<AchievementData>();
        }

        private List<AchievementData> m_AchieveList;

        /// <summary>
        /// 全部成就（第一次调用时读表）
        /// </summary>
        public List<AchievementData> GetAchieveList()
        {
            if (m_AchieveList == null)
            {
                // Parsed once; later calls return this same list object, so changes a caller makes
                // to it last for the session.
                m_AchieveList = JsonUtility.FromJson<AchievementTable>(Resources.Load<TextAsset>("Data/Achievement").text).Achievements;
            }
            return m_AchieveList;
        }

        /// <summary>
        /// 已完成的成就数
        /// </summary>
        public int GetAchieveOkCount()
        {
            string text = FileManager.ReadFile(SaveFileName);
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }

            int count = 0;
            try
            {
                var data = JsonUtility.FromJson<SerializationDictionary<string, string>>(text);
                if (data != null)
                {
                    foreach (var item in data.ToDictionary())
                    {
                        // Only the exact value "1" counts, and the keys are not checked against
                        // the table, so the count can include ids the table lacks.
                        if (item.Value == "1")
                        {
                            count++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A damaged file is logged rather than thrown, and the method returns the count
                // reached so far.
                Debug.LogError("成就存档损坏！" + e.ToString());
            }
            return count;
        }

        /// <summary>
        /// 删除成就存档
        /// </summary>
        public void Clear()
        {
            FileManager.DeleteFile(SaveFileName);
        }
    }
}
