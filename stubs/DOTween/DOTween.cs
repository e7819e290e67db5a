// Stand-in for DOTween (DG.Tweening): the tween manager, driven each frame by a hidden "[DOTween]" GameObject on scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    public enum Ease
    {
        OutQuad, InCubic
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent driver;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new Tweener(null, duration, () =>
            {
                float from = getter();
                return t => setter(from + (endValue - from) * t);
            }));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new Tweener(null, duration, () =>
            {
                int from = getter();
                return t => setter((int)Math.Round(from + (endValue - from) * (double)t));
            }));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        // Kills the running tweens whose target is that object; with complete, they first jump to their end.
        public static int Kill(object target, bool complete = false)
        {
            int killed = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed && !t.nested && t.target == target)
                {
                    if (complete)
                    {
                        t.Advance(float.PositiveInfinity);
                    }
                    t.killed = true;
                    killed++;
                }
            }
            tweens.RemoveAll(t => t.killed);
            return killed;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (driver == null)
            {
                // First use, or the old driver went with its scene (Engine.Reset): its tweens go too.
                tweens.Clear();
                driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        // Over a copy: callbacks may start or kill tweens. Tweens appended to a sequence are its own.
        internal static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || t.nested)
                {
                    continue;
                }
                try
                {
                    t.Advance(deltaTime);
                }
                catch (Exception e)
                {
                    t.killed = true;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.killed || t.nested);
        }
    }
}
