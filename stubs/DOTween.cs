// Replacement for the DOTween shortcuts the scripts call (DG.Tweening): each moves its value linearly
// from where it is to the end value over the duration in scaled time, and ends exactly on it.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.x;
            Tween(target, duration, k => target.localPosition.x = Lerp(from, endValue, k));
        }

        public static void DOColor(this Image target, Color endValue, float duration)
        {
            Color from = target.color;
            Tween(target, duration, k => target.color = new Color(Lerp(from.r, endValue.r, k), Lerp(from.g, endValue.g, k), Lerp(from.b, endValue.b, k), Lerp(from.a, endValue.a, k)));
        }

        public static void DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            Tween(target, duration, k => target.localScale = new Vector3(Lerp(from.x, endValue.x, k), Lerp(from.y, endValue.y, k), Lerp(from.z, endValue.z, k)));
        }

        static float Lerp(float from, float to, float k) => k < 1 ? from + (to - from) * k : to;

        static void Tween(Component target, float duration, Action<float> apply)
        {
            Engine.Add(target.gameObject, null, null, Steps(duration, apply));
        }

        static IEnumerator Steps(float duration, Action<float> apply)
        {
            for (float t = 0; t < duration;)
            {
                yield return null;
                t += Time.deltaTime;
                apply(t / duration);
            }
        }
    }
}
