/*
 * The root of the UI, parent of every window. It knows the full screen size, fades a full-screen
 * black image in and out around scene changes, and shows short floating messages.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace HOF
{
    public class UIRoot : MonoBehaviour
    {
        public static UIRoot Instance;

        public Vector2 m_FullScreenSize;

        public Image m_BlackImg;            // 全屏黑幕
        public Text m_FloatingText;         // 飘字

        Coroutine m_FloatCoroutine;
        Tweener m_FloatTweener;

        void Awake()
        {
            Instance = this;
            // The size is read once in Awake, so the black image keeps it even if the screen size
            // or orientation changes later.
            m_FullScreenSize = new Vector2(Screen.width, Screen.height);
            m_BlackImg.rectTransform.sizeDelta = m_FullScreenSize;
        }

        /// <summary>
        /// 黑幕渐显，完成后回调（msg 不显示）
        /// </summary>
        public void ShowBlack(float time, Action callback, string msg = "")
        {
            m_BlackImg.gameObject.SetActive(true);
            // Moving it to the last sibling puts the black image over every window opened before
            // this call.
            m_BlackImg.transform.SetAsLastSibling();
            // It starts transparent on every call, so the fade always runs from 0 to 1 over time,
            // even if the screen is already black.
            m_BlackImg.color = new Color(0f, 0f, 0f, 0f);
            m_BlackImg.DOFade(1f, time).OnComplete(() =>
            {
                callback?.Invoke();
            });
        }

        /// <summary>
        /// 黑幕渐隐并隐藏，完成后回调
        /// </summary>
        public void HideBlack(float time, Action callback)
        {
            m_BlackImg.transform.SetAsLastSibling();
            // The fade starts from the current alpha, and the image is hidden only once the fade
            // ends.
            m_BlackImg.DOFade(0f, time).OnComplete(() =>
            {
                m_BlackImg.gameObject.SetActive(false);
                callback?.Invoke();
            });
        }

        public void HideBlackEx(float time, Action callback = null)
        {
            HideBlack(time, callback);
        }

        /// <summary>
        /// 飘字：显示 5 秒，再用 1 秒淡出；新的飘字替换旧的
        /// </summary>
        public void ShowFloatingText(string msg)
        {
            if (m_FloatCoroutine != null)
            {
                StopCoroutine(m_FloatCoroutine);
            }
            // The previous fade-out is paused so that it cannot hide the new message. Its
            // OnComplete then never runs. m_FloatTweener is null until the first fade starts.
            m_FloatTweener.Pause();

            m_FloatingText.text = msg;
            Color c = m_FloatingText.color;
            // Alpha goes back to 1 because an interrupted fade can leave the text partly
            // transparent.
            m_FloatingText.color = new Color(c.r, c.g, c.b, 1f);
            m_FloatingText.gameObject.SetActive(true);
            m_FloatingText.transform.SetAsLastSibling();

            m_FloatCoroutine = StartCoroutine(FloatingFade());
        }

        IEnumerator FloatingFade()
        {
            yield return new WaitForSeconds(5f);
            m_FloatTweener = m_FloatingText.DOFade(0f, 1f).OnComplete(() =>
            {
                m_FloatingText.gameObject.SetActive(false);
            });
            // Once the 5-second wait is over, a new message stops the fade through m_FloatTweener
            // instead of through this coroutine.
            m_FloatCoroutine = null;
        }
    }
}
