/*
 * Plays the award of one medal. ShowBadge shows the new medal large in the centre with a rotating
 * halo. After the intro animation, a prompt fades in and the player may tap. The tap (getBadge)
 * slides the medal tray in, flies the medal to its slot and stamps it with a sound and particles.
 * ShowEnd then slides the tray back, closes the window and invokes the caller's callback. m_index
 * links the flying medal to its tray slot, while canGet and isGetting make sure the chain runs only
 * once per award.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace HOF
{
    public class Window_GetBadge : WindowBase
    {
        public GameObject m_MaskGo;
        public AnimBase m_anim;
        public AnimBase m_anim2;
        public Image m_BadgeImg;
        public CanvasGroup m_CGroup;
        public RectTransform m_Badges;
        public RectTransform[] m_BadgePos;
        public GameObject[] m_BadgeGos;

        public RectTransform m_Halo;

        public ParticleSystem m_Particle;

        private bool canGet;
        private int m_index;
        private Action OnCloseCall;

        private bool isGetting;

        void Start()
        {
            // Loops forever at constant speed, one full turn every 6s.
            m_Halo.DORotate(new Vector3(0, 0, 360), 6, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear).SetLoops(-1,LoopType.Restart);
        }

        public override void Open()
        {
            base.Open();

            // Shows tray slots for badges already owned; id n maps to m_BadgeGos[n - 2].
            List<string> badges = GameDataManager.GetAllBadge();
            for (int i = 0; i < badges.Count; i++)
            {
                if (int.TryParse(badges[i], out int index))
                {
                    m_BadgeGos[index - 2].SetActive(true);
                }
            }
        }

        public void ShowBadge(int index = 2, Action onCloseCall = null)
        {
            OnCloseCall = onCloseCall;
            // Badge id 2 maps to slot 0. The slot is hidden so the flying medal can land where the
            // slot will reappear.
            m_index = index - 2;

            m_BadgeGos[m_index].SetActive(false);

            canGet = false;
            // The tap prompt is hidden and taps are ignored until m_anim finishes.
            m_CGroup.alpha = 0;

            gameObject.SetActive(true);
            m_MaskGo.SetActive(true);
            m_Halo.gameObject.SetActive(true);
            m_anim.gameObject.SetActive(true);

            m_BadgeImg.SetActive(true);
            m_BadgeImg.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

            m_BadgeImg.SetNativeSize();
            string imgName = "Badge" + index;

            Sprite spr = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, imgName);
            // With no sprite, the window hides and returns. canGet stays false, so no tap can
            // start the flight.
            if (spr == null)
            {
                Debug.Log("Asset spr is NULL");
                gameObject.SetActive(false);
                return;
            }
            m_BadgeImg.sprite = spr;
            SoundManager.Instance.PlayEffect(SoundName.GetBadge);

            m_anim.PlayAnim(() => 
            {
                canGet = true;
                m_CGroup.DOFade(1, 0.5f);
            });
        }

        public void getBadge()
        {
            // isGetting stays true until ShowEnd's final callback, so repeated taps during the
            // chain do nothing.
            if (canGet && !isGetting)
            {
                isGetting = true;
                m_CGroup.alpha = 0;

                // Slides the tray 519 units left over 0.3s so the target slot is in view.
                m_Badges.DOAnchorPosX(-519, 0.3f);

                m_anim2.PlayAnim(() => { });
                DelayStart(0.8f, () =>
                {
                    m_Halo.gameObject.SetActive(false);
                    // The target slot's position, converted with GameBase.UIPointConvert, becomes
                    // the medal's anchored destination.
                    Vector2 realPos = GameBase.UIPointConvert(m_BadgePos[m_index],null);

                    Sequence sq = DOTween.Sequence().SetAutoKill(true).Pause();
                    sq.Insert(0, m_BadgeImg.rectTransform.DOSizeDelta(new Vector2(159f, 178f), 0.8f));
                    sq.Insert(0, m_BadgeImg.rectTransform.DOAnchorPos(realPos, 0.8f));
                    sq.OnComplete(() =>
                    {                            
                        SoundManager.Instance.PlayEffect(SoundName.stamp);

                        m_Particle.transform.localPosition = m_BadgeImg.transform.localPosition;

                        // After a 0.2s pause the medal shrinks to slot size in 0.1s as a stamp.
                        // The whole chain from the tap runs about 3.4s: 0.8s wait, 0.8s flight,
                        // 0.3s stamp and 0.5s of particles, then ShowEnd's 0.5s wait and 0.5s
                        // slide.
                        m_BadgeImg.rectTransform.DOSizeDelta(new Vector2(118.63f, 132.51f), 0.1f).SetDelay(0.2f).OnComplete(() => 
                        {
                            m_Particle.Play();
                            m_Particle.gameObject.SetActive(true);
                            DelayStart(0.5f, () => 
                            {

                                ShowEnd();
                                m_Particle.gameObject.SetActive(false);
                            });
                        });
                    });
                    sq.PlayForward();
                });             
            }
        }

        void ShowEnd()
        {
            DelayStart(0.5f, () =>
            {
                m_BadgeImg.SetActive(false);
                // Swaps the flying image for the tray slot before the tray slides back.
                m_BadgeGos[m_index].SetActive(true);
                m_Badges.DOAnchorPosX(0,0.5f).OnComplete(() =>
                {
                    CloseWindow();
                    m_MaskGo.SetActive(false);
                    m_anim.gameObject.SetActive(false);
                    OnCloseCall?.Invoke();
                    isGetting = false;
                });
            });
        }

        public static void CloseWindow()
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_GetBadge, false);
        }

        public static Window_GetBadge OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_GetBadge>(WindowName.Window_GetBadge);
        }
    }
}
