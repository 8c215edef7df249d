/*
 * Drives the in-game settings panel. Opening slides two side panels in while a full-screen mask
 * fades up, and fills the day label, the current room name and the earned badges; closing slides
 * them back out and hides the window after a delay. The sound toggle, the language refresh and the
 * archive sub-panel read and write shared flags on GameDataManager. Red dots stay current in two
 * ways: a RefreshRedIcon notification registered in Start and removed in OnDestroy, and a refresh
 * on every Open. The start screen calls SetHome right after opening this window; Close switches
 * those controls back on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Norvario.SDK;
using DG.Tweening;
namespace HOF
{
    public class Window_Setting : WindowBase
    {
        public Image m_MaskImg;

        public Text m_LanguageText;

        public RectTransform m_MaskTrans;

        public Image m_SoundIcon;
        public Sprite[] m_SoundSpr;

        public GameObject m_MoreGameGo;
        public Text m_DayText;
        public Text m_RoomName;
        public RectTransform m_LeftRt;
        public RectTransform m_RightRt;

        public GameObject m_ArchiveGo;

        public GameObject m_HomeGo;
        public GameObject m_DayGo;
        public GameObject m_RoomNameGo;

        /// <summary>
        /// Holds the language last applied by RefreshLanguage. It starts at 0, so a first refresh
        /// while GameDataManager.Language is 0 returns early and sets no text.
        /// </summary>
        int m_NowLanguage;

        Tweener m_SoundTweener;

        public Text m_RedText;

        public GameObject m_DiaryDot;
        public GameObject m_PhotoDot;
        public GameObject m_AchievementDot;
        /// <summary>
        /// Badge objects are indexed from badge id 2: id 2 is element 0 and id 5 is element 3.
        /// Stored ids must therefore lie between 2 and Length+1.
        /// </summary>
        public GameObject[] m_BadgeGos;

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            // Stretches the mask to the full screen size so it covers everything behind the panel.
            m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;

            // Sprite 0 means sound on and sprite 1 means sound off; Btn_SoundClick keeps the same
            // pairing.
            if (GameDataManager.IsOpenSound)
            {
                m_SoundIcon.sprite = m_SoundSpr[0];
            }
            else
            {
                m_SoundIcon.sprite = m_SoundSpr[1];
            }
			// The mask starts fully transparent so that Open can fade it in.
			m_MaskImg.SetAlpha255(0);
        }


        private void Start()
        {
            NotificationCenter.Instance.addObserver(UpdateRedDot, this, NotificationName.RefreshRedIcon);
        }

        private void OnDestroy()
        {
            NotificationCenter.Instance.RemoveObserver(this);
        }

        public override void Open()
        {
            base.Open();

            RefreshLanguage();
            UpdateRedDot(null);
            // Input stays blocked until the 0.3 second fade completes, so buttons can't be hit
            // while the panels are still sliding.
            CanUITouch = false;
            float time = 0.3f;
            m_LeftRt.DOAnchorPosX(0f, time);
            m_RightRt.DOAnchorPosX(0f, time);
            // 200/255 leaves the mask at about 78% opacity, so the scene still shows faintly
            // behind it.
            m_MaskImg.DOFade(200f/255f, time).OnComplete(() =>
            {
                CanUITouch = true;
            });
            // Both labels are cleared first, so they stay empty when no scene is open.
            m_DayText.text = "";
            m_RoomName.text = "";
            if (MissionManager.Instance.NowOpenScene != null)
            {
                m_DayText.text = "第 " + GameDataManager.LastMission + " 天";
                string name = MissionManager.Instance.NowOpenScene.gameObject.name;
                string roomnameStr = "";
                // Room keys work like this: MainPanel maps to Room1 and any Corridor scene maps to
                // Room0. Any other name uses its single character at index 4, so a name like
                // Room3Panel gives key Room3. A name shorter than five characters makes Substring
                // throw.
                if (name == "MainPanel")
                {
                    roomnameStr = LanguageManager.GetText("Room1");
                }
                else if (name.Contains("Corridor"))
                {
                    roomnameStr = LanguageManager.GetText("Room0");
                }
                else
                {
                    string subname = name.Substring(4,1);
                    roomnameStr = LanguageManager.GetText("Room" + subname);
                }
                m_RoomName.text = roomnameStr;
            }
            // All badges are hidden first, so badges no longer listed don't stay lit from an
            // earlier Open.
            for (int i = 0; i < m_BadgeGos.Length; i++)
            {
                m_BadgeGos[i].SetActive(false);
            }
            List<string> ls = GameDataManager.GetAllBadge();
            for (int i = 0; i < ls.Count; i++)
            {
                int id;
                // Entries that don't parse as integers are skipped.
                if (int.TryParse(ls[i], out id))
                {
                    m_BadgeGos[id-2].SetActive(true);
                }
            }
            // Before any mission is reached there is no day or room to show.
            if (GameDataManager.LastMission is 0)
            {
                m_DayGo.SetActive(false);
                m_RoomNameGo.SetActive(false);
            }
        }

        public override void Close()
        {
            CanUITouch = false;
            float time = 0.3f;
            m_MaskImg.DOFade(0f, time);
            m_LeftRt.DOAnchorPosX(-580f, time);
            m_RightRt.DOAnchorPosX(679f, time);
            // The window deactivates after 1 second, well after the 0.3 second tweens finish. The
            // labels hidden by SetHome, or by the no-mission case, are switched back on here for
            // the next Open.
            DelayStart(1.0f, () =>
            {
                base.Close();
                CanUITouch = true;
                m_HomeGo.SetActive(true);
                m_DayGo.SetActive(true);
                m_RoomNameGo.SetActive(true);
            });
        }

        public  void RefreshLanguage()
        {
            // Returns at once when the language hasn't changed since the last call, so Open can
            // call this every time. When it has changed, the refresh is also passed to the start
            // window and, if it exists, to the common window.
            if (m_NowLanguage == GameDataManager.Language)
            {
                return;
            }
            m_LanguageText.SetText(TextID.Language);

            m_NowLanguage = GameDataManager.Language;

            Window_Start w_Start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
            w_Start.RefreshLanguage();

            Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            if (common != null)
            {
                common.RefreshLanguageText();
            }

        }

        public void Btn_LanguageClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
        }

        public void Btn_SoundClick()
        {
            // Flips the stored flag, pauses or resumes the background music and swaps the icon.
            // The click sound plays after the toggle, so it is heard only when sound ends up on.
            if (GameDataManager.IsOpenSound)
            {
                GameDataManager.IsOpenSound = false;
                m_SoundTweener.PlayForward();
                SoundManager.Instance.PauseBGM();
                m_SoundIcon.sprite = m_SoundSpr[1];
            }
            else
            {
                GameDataManager.IsOpenSound = true;
                m_SoundTweener.PlayBackwards();
                SoundManager.Instance.PlayBGM();
                m_SoundIcon.sprite = m_SoundSpr[0];
            }
            SoundManager.Instance.PlayEffect(SoundName.button);
        }

        public void Btn_Like()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
			Application.OpenURL(AppConst.LikeUrl);
        }
		

        public void Btn_MoreGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            AppConst.OpenMoreGame();
        }

        public void Btn_Store()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        }

        public void Btn_Home()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Close only starts the slide-out and a delayed hide, so BackToStart runs while the
            // panel is still animating.
            Close();
            
            GameManager.Instance.BackToStart();
        }

        /// <summary>
        /// The start screen calls this right after opening the window, hiding the in-mission home,
        /// day and room controls. Close re-enables them.
        /// </summary>
        public void SetHome()
        {
            m_HomeGo.SetActive(false);
            m_RoomNameGo.SetActive(false);
            m_DayGo.SetActive(false);
        }

        public void Btn_OpenArchive()
        {
            m_ArchiveGo.SetActive(true);

            // Each archive red dot shows only while its counter is above zero, the same rule
            // UpdateRedDot applies.
            if (GameDataManager.DiaryDot > 0)
            {
                m_DiaryDot.SetActive(true);
            }
            else
            {
                m_DiaryDot.SetActive(false);
            }
            if (GameDataManager.PhotoDot > 0)
            {
                m_PhotoDot.SetActive(true);
            }
            else
            {
                m_PhotoDot.SetActive(false);
            }
            if (GameDataManager.AchievementDot > 0)
            {
                m_AchievementDot.SetActive(true);
            }
            else
            {
                m_AchievementDot.SetActive(false);
            }


        }

        public void Btn_CloseArchive()
        {
            m_ArchiveGo.SetActive(false);
        }

        public void Btn_Achievement()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            WindowManager.Instance.OpenWindow<Window_Achievement>(WindowName.Window_Achievement);
        }

        public void Btn_Book()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Window_Book.OpenWindow();
        }

        public void Btn_Photo()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Window_Photo.OpenWindow();
        }


        /// <summary>
        /// Callback for the notification. The argument is ignored, which is why Open can pass null.
        /// </summary>
        void UpdateRedDot(System.Object obj)
        {
            if (GameDataManager.DiaryDot > 0)
            {
                m_DiaryDot.SetActive(true);
            }
            else
            {
                m_DiaryDot.SetActive(false);
            }
            if (GameDataManager.PhotoDot > 0)
            {
                m_PhotoDot.SetActive(true);
            }
            else
            {
                m_PhotoDot.SetActive(false);
            }
            if (GameDataManager.AchievementDot > 0)
            {
                m_AchievementDot.SetActive(true);
            }
            else
            {
                m_AchievementDot.SetActive(false);
            }
        }
    }
}
