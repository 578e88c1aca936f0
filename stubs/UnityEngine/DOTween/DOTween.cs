// Stand-in for DOTween (DG.Tweening; the package is not on this machine): linear tweens advanced once per frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal bool killed;

        // advances by dt: the time left over once complete, or -1 while running (or killed)
        internal abstract float Advance(float dt);

        internal float Complete(float left)
        {
            onComplete?.Invoke();
            return left;
        }
    }

    public class Tweener : Tween
    {
        internal readonly Object target;
        private readonly float duration;
        private readonly Func<Action<float>> start;
        private Action<float> set;
        private float elapsed;

        // start reads the start value (when the tween starts) and gives the setter for a fraction 0..1
        internal Tweener(Object target, float duration, Func<Action<float>> start)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            DOTween.Add(this);
        }

        internal override float Advance(float dt)
        {
            if (target == null)
            {
                killed = true;
                return -1;
            }
            set ??= start();
            // Progress is linear here; DOTween eases with OutQuad unless another ease is set.
            elapsed += dt;
            set(elapsed >= duration ? 1f : elapsed / duration);
            return elapsed >= duration ? Complete(elapsed - duration) : -1;
        }
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> tweens = new List<Tween>();

        internal Sequence()
        {
            DOTween.Add(this);
        }

        // the tween plays after the ones before it, no more on its own
        public Sequence Append(Tween t)
        {
            DOTween.running.Remove(t);
            tweens.Add(t);
            return this;
        }

        internal override float Advance(float dt)
        {
            while (tweens.Count > 0)
            {
                dt = tweens[0].Advance(dt);
                killed = tweens[0].killed;
                if (dt < 0)
                    return -1;
                tweens.RemoveAt(0);
            }
            return Complete(dt);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween t)
        {
            // hook into the frame; a new hook (after Player.Reset) drops the tweens of before
            if (Player.TweenStep != (Action)Step)
            {
                running.Clear();
                Player.TweenStep = Step;
            }
            running.Add(t);
        }

        private static void Step()
        {
            foreach (var t in running.ToArray())
            {
                try
                {
                    if (t.Advance(Time.deltaTime) >= 0 || t.killed)
                        running.Remove(t);
                }
                catch (Exception e)
                {
                    running.Remove(t);
                    Debug.LogException(e);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        // kills the running tweens of the target, without their onComplete
        public static void DOKill(this Component target) => DOTween.running.RemoveAll(t => t is Tweener w && w.target == target);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.localScale;
                return k => target.localScale = from + (endValue - from) * k;
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.anchoredPosition;
                return k => target.anchoredPosition = from + (endValue - from) * k;
            });
        }
    }
}
