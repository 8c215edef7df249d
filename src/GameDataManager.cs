/*
 * Holds the saves. Settings (gold, language, sound, progress flags, red-dot counters, photos,
 * diaries, badges) live in m_SettingDic and are written to the file HOF_Setting on every change.
 * The data of the chapter being played (read and written through DataMgr) lives in its own file,
 * HOF_1_Mission{index}, or Review_HOF_1_Mission{index} during a review run, also written on every
 * change. Both files are the JSON of a SerializationDictionary<string, string>.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Norvario.SDK;

namespace HOF
{
    /// <summary>
    /// Keeps two string-to-string dictionaries, the settings and the current chapter's data, each
    /// mirrored to its own save file. Init must run before the settings are read, because it loads
    /// the settings file. The chapter data stays empty until GetMissionDatas picks a file from
    /// IsReview and the index. Every setter and save call rewrites the whole file of its
    /// dictionary. Typed values are stored as text: booleans as "1"/"0", numbers in decimal, and
    /// photo and diary lists as packed strings, each parsed again on every read with a default for
    /// anything missing or unreadable.
    /// </summary>
    public static class GameDataManager
    {
        private const string SettingFileName = "HOF_Setting";
        private const string MissionFileName = "HOF_1_Mission";
        private const string ReviewPrefix = "Review_";
        /// <summary>
        /// The number of main-line chapter files IsDoInAnyMission scans, indices 0 to 7.
        /// </summary>
        private const int MissionCount = 8;

        /// <summary>
        /// 设置数据
        /// </summary>
        public static Dictionary<string, string> m_SettingDic = new Dictionary<string, string>();

        /// <summary>
        /// 是否处于章节回顾中（存档写到 Review_HOF_1_Mission{index}）
        /// </summary>
        public static bool IsReview;

        /// <summary>
        /// 回顾中获得的徽章（Window_Review 开始回顾时清空）
        /// </summary>
        public static List<string> m_BadgeDataTemp = new List<string>();

        // 当前章节的数据和它的存档文件名；没有载入章节时文件名为 null，数据只留在内存里
        private static Dictionary<string, string> m_MissionDic = new Dictionary<string, string>();
        /// <summary>
        /// Set only by GetMissionDatas; ClearMissionDatas compares against it to decide whether the
        /// in-memory data must be emptied too.
        /// </summary>
        private static string m_MissionFile;

        /// <summary>
        /// 启动时读取设置
        /// </summary>
        public static void Init()
        {
            // Replaces the dictionary object, so a reference to m_SettingDic taken earlier keeps
            // the old data.
            m_SettingDic = LoadDic(SettingFileName);
            m_MissionDic = new Dictionary<string, string>();
            // While this is null, SaveData keeps chapter data in memory only.
            m_MissionFile = null;
        }

        /// <summary>
        /// 清空内存中的所有数据（设置、章节数据、回顾徽章），不动文件
        /// </summary>
        public static void ClearData()
        {
            // After this, reads fall back to defaults until Init reloads the file, but the next
            // save writes the emptied dictionary, so the file then holds only that one setting.
            m_SettingDic.Clear();
            m_MissionDic.Clear();
            m_MissionFile = null;
            m_BadgeDataTemp.Clear();
        }

        #region 文件读写
        // 读一个存档文件；没有文件或内容损坏时得到空字典
        private static Dictionary<string, string> LoadDic(string fileName)
        {
            string text = FileManager.ReadFile(fileName);
            if (string.IsNullOrEmpty(text))
            {
                return new Dictionary<string, string>();
            }

            try
            {
                var data = JsonUtility.FromJson<SerializationDictionary<string, string>>(text);
                if (data != null)
                {
                    // If the file repeats a key, the later value wins, because ToDictionary
                    // overwrites in order.
                    return data.ToDictionary();
                }
            }
            catch (Exception e)
            {
                // Logged, not thrown: the caller gets an empty dictionary, and the next save
                // overwrites the damaged file.
                Debug.LogError("存档损坏：" + fileName + " " + e.ToString());
            }
            return new Dictionary<string, string>();
        }

        private static void SaveDic(string fileName, Dictionary<string, string> dic)
        {
            // The whole dictionary is serialised as parallel key and value lists and replaces the
            // file's contents.
            FileManager.WriteFile(fileName, JsonUtility.ToJson(new SerializationDictionary<string, string>(dic)));
        }
        #endregion

        #region 设置
        public static void SaveSetting(string key, string value)
        {
            // Values saved through here change both memory and file; writing to m_SettingDic
            // directly changes memory only.
            m_SettingDic[key] = value;
            SaveDic(SettingFileName, m_SettingDic);
        }

        /// <summary>
        /// "1" 为 true，"0" 为 false，其它（包括没有）为默认值
        /// </summary>
        public static bool GetSettingData(string key, bool defaultValue)
        {
            if (m_SettingDic.TryGetValue(key, out string value))
            {
                if (value == "1")
                {
                    return true;
                }
                if (value == "0")
                {
                    return false;
                }
            }
            return defaultValue;
        }

        private static void SaveSettingBool(string key, bool value)
        {
            SaveSetting(key, value ? "1" : "0");
        }

        private static int GetSettingInt(string key, int defaultValue)
        {
            // A missing key and an unparsable value both give the default; for example "12" reads
            // as 12 and "abc" as defaultValue.
            if (m_SettingDic.TryGetValue(key, out string value) && int.TryParse(value, out int result))
            {
                return result;
            }
            return defaultValue;
        }

        /// <summary>
        /// 金币（新玩家 5 个）
        /// </summary>
        public static int Gold
        {
            // A new save has no Gold key, so it reads 5 until a value is set.
            get { return GetSettingInt("Gold", 5); }
            set { SaveSetting("Gold", value.ToString()); }
        }

        public static int Language
        {
            get { return GetSettingInt("Language", 1); }
            set { SaveSetting("Language", value.ToString()); }
        }

        public static bool IsOpenSound
        {
            get { return GetSettingData("IsOpenSound", true); }
            set { SaveSettingBool("IsOpenSound", value); }
        }

        /// <summary>
        /// 当前进行到的章节
        /// </summary>
        public static int LastMission
        {
            get { return GetSettingInt("LastMission", 0); }
            set { SaveSetting("LastMission", value.ToString()); }
        }

        /// <summary>
        /// 是否已好评
        /// </summary>
        public static bool IsAppraise
        {
            get { return GetSettingData("IsAppraise", false); }
            set { SaveSettingBool("IsAppraise", value); }
        }

        /// <summary>
        /// 新手引导是否完成
        /// </summary>
        public static bool IsGuideOK
        {
            get { return GetSettingData("IsGuidOK", false); }
            set { SaveSettingBool("IsGuidOK", value); }
        }

        public static bool IsDebug
        {
            get { return GetSettingData("IsDubug", false); }
            set { SaveSettingBool("IsDubug", value); }
        }

        // 红点计数：改变时通知刷新红点
        public static int PhotoDot
        {
            get { return GetSettingInt("PhotoDot", 0); }
            set { SaveDot("PhotoDot", value); }
        }

        public static int DiaryDot
        {
            get { return GetSettingInt("DiaryDot", 0); }
            set { SaveDot("DiaryDot", value); }
        }

        public static int AchievementDot
        {
            get { return GetSettingInt("AchievementDot", 0); }
            set { SaveDot("AchievementDot", value); }
        }

        private static void SaveDot(string key, int value)
        {
            SaveSetting(key, value.ToString());
            // Posted after the save, so observers that read the counter see the new value.
            NotificationCenter.Instance.PostNotification(NotificationName.RefreshRedIcon);
        }

        /// <summary>
        /// 限时双倍的结束时间（Tools.Timestamp() 秒）；0 没有；已过期读出 -1
        /// </summary>
        public static int LuckyDoubleBuyTime
        {
            get
            {
                int endTime = GetSettingInt("LuckyDoubleBuyTime", 0);
                // Example: with a stored end of 1000, this reads 1000 while Tools.Timestamp() is
                // below 1000 and -1 from then on; a stored 0 stays 0, so unset and expired can be
                // told apart.
                if (endTime > 0 && endTime <= Tools.Timestamp())
                {
                    return -1;
                }
                return endTime;
            }
            set { SaveSetting("LuckyDoubleBuyTime", value.ToString()); }
        }
        #endregion

        #region 徽章、照片、日记
        /// <summary>
        /// 已获得的徽章 id（"2".."8"），存为 "2,5"
        /// </summary>
        public static List<string> GetAllBadge()
        {
            List<string> list = new List<string>();
            // Example: "2,5" gives ["2","5"]; empty pieces, as in "2,,5", are skipped, and a
            // missing key gives an empty list.
            if (m_SettingDic.TryGetValue("Badge", out string value) && !string.IsNullOrEmpty(value))
            {
                foreach (var id in value.Split(','))
                {
                    if (id.Length > 0)
                    {
                        list.Add(id);
                    }
                }
            }
            return list;
        }

        public static List<BookItemData> GetPhotos()
        {
            return GetItems("Photos");
        }

        public static List<BookItemData> GetBooks()
        {
            return GetItems("Books");
        }

        /// <summary>
        /// 是否已获得这张照片
        /// </summary>
        public static bool HavePhotoByName(string name)
        {
            var item = GetPhotoByName(name);
            // A record made only by SavePhoto has IsGet 0, so this stays false until the record's
            // IsGet is above 0.
            return item != null && item.IsGet > 0;
        }

        /// <summary>
        /// 照片记录，没有为 null
        /// </summary>
        public static BookItemData GetPhotoByName(string name)
        {
            // Parses the whole packed string on each call, and the record returned is a new
            // object, so changing it saves nothing.
            return GetPhotos().Find(p => p.Name == name);
        }

        /// <summary>
        /// 记录照片提示是否已解锁；没有记录时新建一条未获得的
        /// </summary>
        public static void SavePhoto(string name, int watchTip)
        {
            List<BookItemData> list = GetPhotos();
            var item = list.Find(p => p.Name == name);
            if (item == null)
            {
                // A new record starts as not owned; an existing one keeps its IsGet, and only
                // WatchTip changes.
                item = new BookItemData() { Name = name, IsGet = 0 };
                list.Add(item);
            }
            item.WatchTip = watchTip;
            // The whole list is packed and saved again, in the earlier order with any new record
            // at the end.
            SaveItems("Photos", list);
        }

        // 条目为 "Name|IsGet|WatchTip"，以 ';' 连接
        private static List<BookItemData> GetItems(string key)
        {
            List<BookItemData> list = new List<BookItemData>();
            if (!m_SettingDic.TryGetValue(key, out string value) || string.IsNullOrEmpty(value))
            {
                return list;
            }

            // Example: "A|1|0;B|0|1" gives A owned with its hint locked and B not owned with its
            // hint unlocked.
            foreach (var entry in value.Split(';'))
            {
                if (entry.Length == 0)
                {
                    continue;
                }
                string[] parts = entry.Split('|');
                var item = new BookItemData() { Name = parts[0] };
                if (parts.Length > 1)
                {
                    // A missing or unreadable field leaves 0, because TryParse writes 0 on
                    // failure; an entry with no '|' is a name alone.
                    int.TryParse(parts[1], out item.IsGet);
                }
                if (parts.Length > 2)
                {
                    int.TryParse(parts[2], out item.WatchTip);
                }
                list.Add(item);
            }
            return list;
        }

        private static void SaveItems(string key, List<BookItemData> list)
        {
            List<string> entries = new List<string>();
            foreach (var item in list)
            {
                entries.Add(item.Name + "|" + item.IsGet + "|" + item.WatchTip);
            }
            SaveSetting(key, string.Join(";", entries));
        }
        #endregion

        #region 章节数据
        /// <summary>
        /// 载入章节数据作为当前数据（回顾中读回顾存档）
        /// </summary>
        public static void GetMissionDatas(int index)
        {
            // IsReview must be set before this call. Example: index 3 gives Review_HOF_1_Mission3
            // during a review, otherwise HOF_1_Mission3.
            m_MissionFile = (IsReview ? ReviewPrefix : "") + MissionFileName + index;
            m_MissionDic = LoadDic(m_MissionFile);
        }

        public static void SaveData(string key, string value)
        {
            m_MissionDic[key] = value;
            // Before any GetMissionDatas call, the value stays in memory only and is lost on Init
            // or ClearData.
            if (m_MissionFile != null)
            {
                SaveDic(m_MissionFile, m_MissionDic);
            }
        }

        /// <summary>
        /// 没有这个 key 时返回默认值
        /// </summary>
        public static string GetData(string key, string defaultValue)
        {
            if (m_MissionDic.TryGetValue(key, out string value))
            {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// 删除该章节的主线存档
        /// </summary>
        public static void ClearMissionDatas(int index)
        {
            // This is always the main-line name, so a review save is never deleted here, and
            // during a review the loaded review data stays in memory.
            string fileName = MissionFileName + index;
            FileManager.DeleteFile(fileName);
            if (m_MissionFile == fileName)
            {
                // Only the in-memory data of that same chapter is emptied; m_MissionFile stays
                // set, so the next SaveData writes the file again.
                m_MissionDic.Clear();
            }
        }

        /// <summary>
        /// 任一主线章节存档中该 key 为大于 0 的整数（回顾存档不算）
        /// </summary>
        public static bool IsDoInAnyMission(string key)
        {
            for (int i = 0; i < MissionCount; i++)
            {
                // Each file is read from disk on every call, eight loads in all when the key is
                // absent, so data held only in memory is not seen.
                var dic = LoadDic(MissionFileName + i);
                // Example: a value of "2" counts, while "0", "-1" or "yes" do not.
                if (dic.TryGetValue(key, out string value) && int.TryParse(value, out int num) && num > 0)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
