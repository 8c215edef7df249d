/*
 * Presents a paged gallery of five photos. Entries in photoName line up by index with m_PhotoGo
 * and with the pages of m_PageView. Open fills in the owned photos and registers StopMove. The
 * page view calls StopMove with the page index, so cIndex tracks the shown page and the tip,
 * unlock and watch controls follow it. A hint for a missing photo can be unlocked for one coin
 * when Tools.GetChannelID() is 3, or by a rewarded ad otherwise. Btn_ShowWatchTip then displays
 * the hint image and text.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using P_SDK;

namespace HOF
{
    /// <summary>
    /// 照片
    /// </summary>
    public class Window_Photo : WindowBase
    {
        public BookItem[] m_PhotoGo;
        private List<string> photoName = new List<string>();
        public PageView m_PageView;
        public GameObject[] m_Toggles;      

        public GameObject m_TipGo;          // 引导提示
        public GameObject m_ADBtnGo;        // 广告解锁按钮
        public GameObject m_GoldBtnGo;      // 金币解锁按钮
        public GameObject m_WatchBtn;       // 查看提示按钮

        public GameObject m_WatchTipGo;     // 查看提示面板
        public Image m_WatchTipImg;         // 查看提示图片
        public Text m_watchText;            // 查看提示文本

        private int cIndex;                 // 当前照片索引

        public override void Init(WindowName name)
        {
            base.Init(name);

            // Index i here names the photo for m_PhotoGo[i] and for page i.
            photoName.Add("HOF_Photo1");
            photoName.Add("HOF_Photo2");
            photoName.Add("HOF_Photo3");
            photoName.Add("HOF_Photo4");
            photoName.Add("HOF_Photo5");
        }

        public override void Open()
        {
            base.Open();

            // firstPhotoMissing is cleared only when the first photo is owned.
            bool firstPhotoMissing = true;

            for (int i = 0; i < m_PhotoGo.Length; i++)
            {                
                if(GameDataManager.HavePhotoByName(photoName[i]))
                {
                    m_PhotoGo[i].SetPhotoData(photoName[i]);

                    if(i == 0)
                    {
                        firstPhotoMissing = false;
                    }
                }
            }

            if (photoName.Count > 0)
            {
                m_PageView.ShowPageView();
                m_PageView.StopMoveCall = StopMove;
            }

            // Zeroes GameDataManager.PhotoDot on every open.
            GameDataManager.PhotoDot = 0;

            if(firstPhotoMissing)
            {
                m_TipGo.SetActive(true);
            }
            else
            {
                m_TipGo.SetActive(false);
            }
            
            // Only one unlock button is shown: gold for channel 3, the ad button for any other
            // channel.
            if (Tools.GetChannelID() == 3)
            {
                m_GoldBtnGo.SetActive(true);
                m_ADBtnGo.SetActive(false);
            }
            else
            {
                m_ADBtnGo.SetActive(true);
                m_GoldBtnGo.SetActive(false);
            }

            // Refreshes the controls for the page last viewed. This runs after the firstPhotoMissing
            // branch, so it can override that branch's m_TipGo choice.
            StopMove(cIndex);
        }

        public void Btn_Next()
        {
            SoundManager.PlayClickEffect();
            m_PageView.NextPage();
        }

        public void Btn_Pre()
        {
            SoundManager.PlayClickEffect();
            m_PageView.PrePage();
        }

        private void StopMove(int index)
        {
            Debug.Log(index);
            cIndex = index;

            // An owned photo hides the tip and watch button. A missing one shows the watch button
            // when its hint is unlocked (WatchTip > 0), and the tip otherwise.
            if(GameDataManager.HavePhotoByName(photoName[index]))
            {
                m_TipGo.SetActive(false);
                m_WatchBtn.SetActive(false);
            }
            else
            {
                var item = GameDataManager.GetPhotoByName(photoName[index]);

                if(item != null && item.WatchTip > 0)
                {
                    m_WatchBtn.SetActive(true);
                    m_TipGo.SetActive (false);
                }
                else
                {
                    m_TipGo.SetActive(true);
                    m_WatchBtn.SetActive(false);
                }
            }
        }

        public void Btn_LockAd()
        {
            SoundManager.PlayClickEffect();

            if(Tools.GetChannelID() == 3)
            {
                // With fewer than one coin, the not-enough dialog opens. Otherwise one coin is
                // taken, the hint unlock is saved and the watch button appears at once.
                if (GameDataManager.Gold < 1)
                {
                    Window_CW.OpenWindow().ShowGoldNotEnough();
                    return;
                }

                GameDataManager.Gold -= 1;

                m_TipGo.SetActive(false);
                m_WatchBtn.SetActive(true);

                GameDataManager.SavePhoto(photoName[cIndex], 1);
            }
            else
            {
                if (AdManager.Instance.IsRewardAdOk())
                {
                    // The callback ignores its flag argument and reads cIndex when it runs, so the
                    // unlock goes to whichever page is current at that moment.
                    AdManager.Instance.ShowRewardAd((flag) =>
                    {
                        m_TipGo.SetActive(false);
                        m_WatchBtn.SetActive(true);

                        GameDataManager.SavePhoto(photoName[cIndex], 1);
                    }, false);
                }
                else
                {
                    UIRoot.Instance.ShowFloatingText("广告未准备好");
                }
            }
        }

        public void Btn_ShowWatchTip()
        {
            SoundManager.PlayClickEffect();

            Debug.Log(cIndex);

            m_WatchTipGo.SetActive(true);

            string name = photoName[cIndex] + "_tip";
            Sprite spr = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, name);

            if (spr != null)
            {
                m_WatchTipImg.sprite = spr;

                // Scales the hint to 600 units wide while keeping its aspect ratio. For example, a
                // 1200x800 sprite gives a rate of 0.5 and a size of 600x400.
                float rate = 600f / spr.textureRect.width;

                m_WatchTipImg.rectTransform.sizeDelta = new Vector2(spr.textureRect.width * rate, spr.textureRect.height * rate);
            }

            // The text key matches the sprite name, for example HOF_Photo2_tip.
            m_watchText.text = LanguageManager.GetText(name);
        }

        public static void CloseWindow()
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Photo, false);
        }

        public static Window_Photo OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Photo>(WindowName.Window_Photo);
        }
    }
}
