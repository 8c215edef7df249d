/*
 * Plays the background music and the sound effects on two AudioSources of its own object. Nothing
 * sounds while the sound setting (GameDataManager.IsOpenSound) is off. Clips come from
 * Resources/Sound/<name>.
 */
using UnityEngine;

namespace HOF
{
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance;

        AudioSource m_MusicSource;          // 背景音乐
        AudioSource m_EffectSource;         // 音效

        /// <summary>
        /// 背景音乐是否已经 Play 过（之后恢复用 UnPause）
        /// </summary>
        bool m_BGMStarted;

        void Awake()
        {
            Instance = this;
            m_MusicSource = gameObject.AddComponent<AudioSource>();
            m_EffectSource = gameObject.AddComponent<AudioSource>();
        }

        AudioClip GetClip(SoundName name)
        {
            return Resources.Load<AudioClip>("Sound/" + name);
        }

        public void PlayEffect(SoundName name)
        {
            if (!GameDataManager.IsOpenSound)
            {
                return;
            }
            AudioClip clip = GetClip(name);
            if (clip != null)
            {
                m_EffectSource.PlayOneShot(clip);
            }
        }

        /// <summary>
        /// 恢复背景音乐
        /// </summary>
        public void PlayBGM()
        {
            if (!GameDataManager.IsOpenSound)
            {
                return;
            }
            if (m_BGMStarted)
            {
                m_MusicSource.UnPause();
            }
            else if (m_MusicSource.clip != null)
            {
                m_MusicSource.Play();
                m_BGMStarted = true;
            }
        }

        public void PlayBGM(SoundName name, bool loop)
        {
            m_MusicSource.clip = GetClip(name);
            m_MusicSource.loop = loop;
            // 声音关闭时只记下曲目，打开声音时 PlayBGM() 再播放
            m_BGMStarted = false;
            if (!GameDataManager.IsOpenSound)
            {
                return;
            }
            m_MusicSource.Play();
            m_BGMStarted = true;
        }

        public void PauseBGM()
        {
            m_MusicSource.Pause();
        }

        public static void PlayClickEffect()
        {
            Instance.PlayEffect(SoundName.button);
        }
    }
}
