// Stand-in for DOTween (DG.Tweening): only the members that the game's scripts call. A tween moves
// its value over its duration, advanced by each frame of the engine stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public class Tweener
    {
        internal object target;
        internal float from, to, duration, elapsed;
        internal Action<float> setter;
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        /// <summary>Stops the tweens of target where they stand; returns how many.</summary>
        public static int Kill(object target) => tweens.RemoveAll(t => t.target == target);

        internal static void Clear() => tweens.Clear();

        internal static Tweener Add(Tweener tween)
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Advance(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                tween.elapsed += deltaTime;
                float progress = tween.duration <= 0f ? 1f : Math.Min(tween.elapsed / tween.duration, 1f);
                tween.setter(tween.from + (tween.to - tween.from) * progress);
                if (progress >= 1f) tweens.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Moves the renderer's alpha to endValue over duration seconds.</summary>
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            DOTween.Add(new Tweener
            {
                target = target, from = target.color.a, to = endValue, duration = duration,
                setter = alpha => target.color.a = alpha
            });

        // Linear is the only ease here, and the one that every tween moves by.
        public static T SetEase<T>(this T tween, Ease ease) where T : Tweener => tween;
    }
}
