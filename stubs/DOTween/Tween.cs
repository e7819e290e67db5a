// Stand-in for DOTween (DG.Tweening): tweens, tweeners and sequences.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal bool killed;
        internal bool nested;

        internal Tween()
        {
        }

        // Advances by deltaTime; returns the time left over once it has ended (or was killed), -1 while it runs.
        internal float Advance(float deltaTime)
        {
            if (target is UnityEngine.Object obj && obj == null)
            {
                killed = true;
                return deltaTime;
            }
            float left = Step(deltaTime);
            if (left >= 0)
            {
                killed = true;
            }
            return left;
        }

        internal abstract float Step(float deltaTime);

        internal float Eased(float t)
        {
            if (curve != null)
            {
                return curve.Evaluate(t);
            }
            float u = 1 - t;
            switch (ease)
            {
                case Ease.InCubic: return t * t * t;
                default: return 1 - u * u;
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Action<float>> startup;
        private readonly float duration;
        private Action<float> apply;
        private float elapsed;

        // startup reads the start value and returns the setter for a position 0..1 between it and the end.
        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
        }

        internal override float Step(float deltaTime)
        {
            if (apply == null)
            {
                apply = startup();
            }
            elapsed += deltaTime;
            if (elapsed < duration)
            {
                apply(Eased(elapsed / duration));
                onUpdate?.Invoke();
                return -1;
            }
            apply(1);
            onUpdate?.Invoke();
            onComplete?.Invoke();
            return elapsed - duration;
        }
    }

    // Plays its appended tweens one after another (each reads its start value when its turn comes).
    public class Sequence : Tween
    {
        private readonly List<Tween> tweens = new List<Tween>();
        private int current;

        internal Sequence()
        {
        }

        public Sequence Append(Tween t)
        {
            t.nested = true;
            tweens.Add(t);
            return this;
        }

        /// <summary>
        /// A Sequence never passes through Eased, so an ease set on it changes nothing here.
        /// DOTween applies a sequence's ease across its whole timeline.
        /// </summary>
        internal override float Step(float deltaTime)
        {
            while (current < tweens.Count)
            {
                deltaTime = tweens[current].Advance(deltaTime);
                if (deltaTime < 0)
                {
                    onUpdate?.Invoke();
                    return -1;
                }
                current++;
            }
            onUpdate?.Invoke();
            onComplete?.Invoke();
            return deltaTime;
        }
    }
}
