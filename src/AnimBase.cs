/*
 * A timed animation: it plays whenever its object is enabled, or again through PlayAnim, and after
 * m_Length seconds (scaled time) calls m_callback, as the end event of an Animator clip would.
 */
using System;
using UnityEngine;

namespace HOF
{
    public class AnimBase : MonoBehaviour
    {
        public Action m_callback;           // 动画结束回调
        public float m_Length = 1f;         // 动画时长（秒）

        void OnEnable()
        {
            Play();
        }

        void OnDisable()
        {
            // 物体隐藏时动画停止
            CancelInvoke("OnAnimEnd");
        }

        public void PlayAnim(Action cb)
        {
            m_callback = cb;
            Play();
        }

        void Play()
        {
            CancelInvoke("OnAnimEnd");
            Invoke("OnAnimEnd", m_Length);
        }

        void OnAnimEnd()
        {
            m_callback?.Invoke();
        }
    }
}
