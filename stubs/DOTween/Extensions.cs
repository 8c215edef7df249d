// Stand-in for DOTween (DG.Tweening): the settings, controls and shortcut extension methods the game calls.
// Settings and controls ignore a null tween, as the real library's extension methods do.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // Every tween is killed on completion.
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            // autoKillOnCompletion is ignored here. In DOTween, false keeps a finished tween alive
            // so it can be replayed.
            return t;
        }

        // Every tween moves linearly.
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // ease is ignored here, unlike DOTween, which shapes the tween with the given ease.
            return t;
        }

        // A negative count loops forever; any other plays once.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            // In DOTween, a count above 1 repeats that many times, shaped by loopType. Here it
            // plays once and loopType is ignored.
            if (t != null && !t.m_Started) t.m_Loops = loops < 0 ? -1 : 1;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.m_Started) t.m_DelayLeft = Math.Max(0f, delay);
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.m_OnComplete = action;
            return t;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null && t != null && t != s) s.Add(atPosition, t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && !t.m_InSequence) t.m_Playing = false;
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            if (t == null || t.m_InSequence) return;
            t.m_Playing = true;
        }

        // Only ever called on a tween that is never set: does nothing.
        public static void PlayBackwards(this Tween t)
        {
        }
    }

    public static class ShortcutExtensions
    {
        static float LerpF(float a, float b, float k) { return a + (b - a) * k; }
        static Vector2 LerpV2(Vector2 a, Vector2 b, float k) { return new Vector2(LerpF(a.x, b.x, k), LerpF(a.y, b.y, k)); }
        static Vector3 LerpV3(Vector3 a, Vector3 b, float k)
        {
            return new Vector3(LerpF(a.x, b.x, k), LerpF(a.y, b.y, k), LerpF(a.z, b.z, k));
        }

        static Tweener Make<T>(UnityEngine.Object target, Func<T> get, Action<T> set, Func<T, T> end,
            Func<T, T, float, T> lerp, float duration)
        {
            var t = new ValueTweener<T>(target, get, set, end, lerp, duration);
            TweenRunner.Add(t);
            return t;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, s => endValue, LerpV3, duration);
        }

        // LocalAxisAdd turns by endValue from the start.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // mode is ignored, so every rotation adds endValue to the start angles. In DOTween,
            // the Fast mode rotates to endValue instead.
            return Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v,
                s => new Vector3(s.x + endValue.x, s.y + endValue.y, s.z + endValue.z), LerpV3, duration);
        }

        // Fades the alpha of the graphic's color (Image, Text).
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Make(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; },
                s => endValue, LerpF, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Make(target, () => target.alpha, a => target.alpha = a, s => endValue, LerpF, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return Make(target, () => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y),
                s => endValue, LerpF, duration);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v,
                s => endValue, LerpV2, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return Make(target, () => target.sizeDelta, v => target.sizeDelta = v,
                s => endValue, LerpV2, duration);
        }
    }
}
