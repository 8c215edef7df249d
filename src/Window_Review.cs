/*
 * Lists chapters for replay and starts a review run of the chosen one. Open marks a chapter as
 * passed when its M{i}_EndPuzzle flag is set, and shows that chapter's image only in that case.
 * Btn_Review reads the chapter's separate review save. If that save is unfinished, the player is
 * asked to continue or replay. StartGame then keeps or deletes the save, fades to black and opens
 * the mission.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HOF_Const;
using System;
using DG.Tweening;

namespace HOF
{
    /// <summary>
    /// 回顾界面
    /// </summary>
    public class Window_Review : WindowBase
    {
        public Image[] m_Images;

        public override void Open()
        {
            base.Open();

            m_LvPassList.Clear();
            // One entry per MissionName value; m_Images is indexed alike, so it needs at least
            // that many elements.
            int missionCount = Enum.GetNames(typeof(MissionName)).Length;
            for (int i = 0; i < missionCount; i++)
            {
                bool passed = GameDataManager.IsDoInAnyMission("M" + i + "_EndPuzzle");
                m_LvPassList.Add(passed);
            }           


            for (int i = 0; i < m_LvPassList.Count; i++)
            {
                if (m_LvPassList[i])
                {                   
                    m_Images[i].SetActive(true);
                }
                else
                {
                    m_Images[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// 点击回顾选项
        /// </summary>
        /// <param name="index"></param>
        public void Btn_Review(int index)
        {
            SoundManager.PlayClickEffect();

            if (m_LvPassList[index])
            {
                GameDataManager.IsReview = true;
                // Sets review mode and clears temporary badge data before any save is read.
                GameDataManager.m_BadgeDataTemp.Clear();

                // Index 3, for example, gives the key Review_HOF_1_Mission3.
                string key = "Review_HOF_1_Mission" + index;

                Dictionary<string, string> dic = new Dictionary<string, string>();

                SerializationDictionary<string, string> datas = null;
                #region 加载存档
                //检测存档是否完整
                try
                {
                    datas = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile(key));
                }
                catch (Exception e)
                {
                    // A corrupt file is logged and treated as empty, so the chapter starts fresh.
                    Debug.LogError("关卡存档损坏！" + e.ToString());
                }

                if (datas != null)
                {
                    dic = datas.ToDictionary();
                }
                #endregion

                string endKey = "M" + index + "_EndPuzzle";
                bool haveEnd = false;
                if (dic != null && dic.TryGetValue(endKey, out string check) && !string.IsNullOrEmpty(check))
                {
                    // Only the string "1" counts as finished.
                    haveEnd = check == "1";
                }


                // A non-empty, unfinished save leads to the prompt, except for chapter 8, which
                // always restarts. The mask is disabled so one of the two buttons must be chosen:
                // Yes keeps the save and No deletes it.
                if (!haveEnd && dic.Count > 0 && index != 8)
                {
                    var win = Window_CW.OpenWindow();
                    win.IsClickMaskClose = false;
                    win.OpenCWYesNo();
                    win.m_CWTitleText.text = "提示";
                    win.m_CWContent.text = "是否继续上次回顾?";
                    win.m_CWYesText.text = "继续";
                    win.m_CWNoText.text = "重玩";
                    win.m_YesCallback = () =>
                    {
                        GameDataManager.LastMission = index;
                        StartGame(index, false);
                    };

                    win.m_CancelCallback = () =>
                    {
                        GameDataManager.LastMission = index;
                        StartGame(index, true);
                    };
                }
                else
                {
                    GameDataManager.LastMission = index;
                    StartGame(index);
                }
            }
            else
            {
                UIRoot.Instance.ShowFloatingText("需在主线流程中通过该章节才可以进行回顾");
            }
        }

        void StartGame(int index, bool delete = true)
        {
            if (delete)
            {
                string sname = "Review_HOF_1_Mission" + index;
                // Deletes the review save and its _Bag file, for example Review_HOF_1_Mission3 and
                // Review_HOF_1_Mission3_Bag, then closes the bag window.
                FileManager.DeleteFile(sname);


                string bagName = sname + "_Bag";
                FileManager.DeleteFile(bagName);

                WindowManager.Instance.CloseWindow( WindowName.Window_Bag,true );
            }

            MissionName mn = (MissionName)index;          
            // Mission data loads before the fade. The window swap and OpenMission happen while the
            // screen is black.
            GameDataManager.GetMissionDatas(index);

            {
                UIRoot.Instance.ShowBlack(1f, () =>
                {
                    Window_Start.CloseWindow();
                    Window_Common.OpenWindow();
                    Window_Bag.OpenWindow();                    
                    CloseWindow();

                    MissionManager.Instance.OpenMission(mn);

                    UIRoot.Instance.HideBlackEx(1f);
                });
            }
        }

        /// <summary>
        /// Rebuilt on each Open. Btn_Review indexes it, so it reflects the state at the last Open.
        /// </summary>
        List<bool> m_LvPassList = new List<bool>();

        public static void CloseWindow()
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Review, false);
        }
    }
}
