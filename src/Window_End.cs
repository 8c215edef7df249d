/*
 * Shows the end-of-chapter summary. On open it advances the last mission, writes collected/total
 * counts for medals, achievements, photos and diaries, and blocks UI touch. When m_anim's callback
 * fires, it chains DOTween sequences: the medals spin in, then the achievement bar and photo
 * thumbnails appear, then the diary thumbnails. Touch is enabled again once the photo sequence
 * completes. The back button fades to black, returns to the start screen and closes this window.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace HOF
{
    public class Window_End : WindowBase
    {
        public StringGameObjectDictionary m_PhotoItems;
        public StringGameObjectDictionary m_BookItems;

        public GameObject m_MedalGo;
        public GameObject m_AchievementGo;
        public Image[] m_MedalImgs;
        public Text m_Text1;
        public Text m_Text2;
        public Text m_Text3;
        public Text m_Text4;
        public Scrollbar m_ScrollBar;

        public AnimBase m_anim;

        public GameObject m_LeftBtn;
        public override void Init(WindowName name)
        {
            base.Init(name);
            // The end of m_anim starts the medal reveal; Open never calls OnAnimEnd itself.
            m_anim.m_callback = OnAnimEnd;
        }

        public override void Open()
        {
            base.Open();
            m_LeftBtn.SetActive(false);
            // Input stays blocked until the photo reveal finishes.
            CanUITouch = false;

            // Increments on every open, so each showing advances LastMission by one.
            GameDataManager.LastMission++;

            List<string> badges = GameDataManager.GetAllBadge();
            // The medal, photo and diary totals are fixed at 7, 5 and 7. Only the achievement
            // total is read from AchievementMgr.
            m_Text1.text = "勋章收集(" + badges.Count + "/7)";

            int totalAchievements = AchievementMgr.Instance.GetAchieveList().Count;
            int gotAchievements = AchievementMgr.Instance.GetAchieveOkCount();
            m_Text2.text = "成就收集(" + gotAchievements + "/" + totalAchievements + ")";

            int totalPhotos = 5;
            int gotPhotos = GameDataManager.GetPhotos().FindAll(p => p.IsGet > 0).Count;
            m_Text3.text = "照片收集(" + gotPhotos + "/" + totalPhotos + ")";

            int totalDiaries = 7;
            int gotDiaries = GameDataManager.GetBooks().FindAll(b => b.IsGet > 0).Count;
            m_Text4.text = "日记收集(" + gotDiaries + "/" + totalDiaries + ")";
        }


        public void OnAnimEnd()
        {
            m_MedalGo.SetActive(true);

            List<string> badges = GameDataManager.GetAllBadge();
            // Badge ids are numeric strings starting at 2, and id n fills m_MedalImgs[n - 2]. For
            // example, ids "2" and "5" fill images 0 and 3 with Badge2 and Badge5. Ids that do not
            // parse are skipped.
            badges.Sort();

            for (int i = 0; i < badges.Count; i++)
            {
                if (int.TryParse(badges[i], out int index))
                {
                    m_MedalImgs[index - 2].SetSprite("Badge" + index);
                }
            }

            Sequence seq = DOTween.Sequence().SetAutoKill(true);

            // Every medal image is activated and animated, collected or not. Each scales to 1
            // while spinning three full turns about Y in 0.6s, starting 0.3s after the previous
            // one. With seven images, the last starts at 1.8s and the sequence ends at 2.4s.
            for (int i = 0; i < m_MedalImgs.Length; i++)
            {
                m_MedalImgs[i].SetActive(true);
                seq.Insert(0.3f * i, m_MedalImgs[i].transform.DOScale(new Vector3(1f, 1f, 1f), 0.6f));
                seq.Insert(0.3f * i, m_MedalImgs[i].transform.DORotate(new Vector3(0, 360 * 3, 0), 0.6f, RotateMode.LocalAxisAdd));
            }
            seq.OnComplete(() => 
            {
                DoAchievement();
                ShowPhoto();
            });

            seq.PlayForward();
        }

        private void DoAchievement()
        {
            m_AchievementGo.SetActive(true);

            int totalAchievements = AchievementMgr.Instance.GetAchieveList().Count;
            int gotAchievements = AchievementMgr.Instance.GetAchieveOkCount();

            // Bar size is achieved over total; 3 of 12 gives 0.25.
            m_ScrollBar.size = (float)gotAchievements / totalAchievements;            
        }

        private void ShowPhoto()
        {
            List<BookItemData> PhotoList = GameDataManager.GetPhotos();

            for (int i = 0; i < PhotoList.Count; i++)
            {
                if (m_PhotoItems.TryGetValue(PhotoList[i].Name, out GameObject item))
                {
                    if (PhotoList[i].IsGet > 0)
                    {
                        // Collected photos are tinted and set to alpha zero so the fade below
                        // brings them up from invisible. Uncollected ones fade from whatever alpha
                        // they already have.
                        item.GetComponent<Image>().SetColor(225, 225, 225, 0);
                    }
                }
            }

            Sequence seq = DOTween.Sequence().SetAutoKill(true);
            int index = 0;

            // Every slot in m_PhotoItems fades to full alpha over 0.6s, each starting 0.3s after
            // the previous one.
            foreach (var item in m_PhotoItems)
            {
                seq.Insert(0.3f * index, item.Value.GetComponent<Image>().DOFade(1, 0.6f));

                index++;
            }

            seq.OnComplete(() =>
            {
                // Input returns here, before the diary reveal starts.
                CanUITouch = true;

                ShowBook();
            });

            seq.PlayForward();
        }

        private void ShowBook()
        {
            List<BookItemData> BookList = GameDataManager.GetBooks();

            for (int i = 0; i < BookList.Count; i++)
            {
                if (m_BookItems.TryGetValue(BookList[i].Name, out GameObject item))
                {
                    if (BookList[i].IsGet > 0)
                    {
                        item.GetComponent<Image>().SetColor(225, 225, 225, 0);
                    }
                }
            }

            Sequence seq = DOTween.Sequence().SetAutoKill(true);
            int index = 0;

            foreach (var item in m_BookItems)
            {
                seq.Insert(0.3f * index, item.Value.GetComponent<Image>().DOFade(1, 0.6f));

                index++;
            }

            seq.OnComplete(() =>
            {
                CanUITouch = true;
            });

            seq.PlayForward();
        }

        void Update()
        {
        }

        /// <summary>
        /// 返回开始界面
        /// </summary>
        public void Btn_BackStart()
        {
            // The scene swap happens while the screen is black: after the 1s fade-in it returns to
            // start, closes this window, then fades out over 1s.
            UIRoot.Instance.ShowBlack(1f, () => {
                GameManager.Instance.BackToStart();
                CloseWindow();
                UIRoot.Instance.HideBlack(1.0f, () => { });
            }, "");
        }

        public static void CloseWindow()
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_End,true);
        }

        public static Window_End OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_End>(WindowName.Window_End);
        }
    }
}
