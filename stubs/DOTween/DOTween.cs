// Stand-in for DOTween (DG.Tweening), which no registry here serves: a small working replacement
// written from its callers in the game's scripts. Tweens run on the engine stand-in's clock,
// driven each frame by a [DOTween] object as the real one is; a tween takes its start value when
// its delay is over, and eases its value frame by frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        InOutSine,
        OutQuad,
        InOutQuad,
        OutQuint,
        InExpo,
        OutExpo,
        OutElastic,
        OutBack,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    /// <summary>
    /// Only two of DOTween's rotate modes are here; FastBeyond360 and WorldAxisAdd are missing.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        LocalAxisAdd,
    }

    public class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool isKilled;
        // Takes the start value and hands back what sets the value at an eased 0..1.
        internal System.Func<System.Action<float>> startup;
        protected double elapsed;
        System.Action<float> apply;
        bool isStarted;

        internal Tween()
        {
            DOTween.Add(this);
        }

        /// <summary>
        /// Stops the tween where it is, without its OnComplete.
        /// </summary>
        public void Kill()
        {
            // Unlike DOTween's Kill, this one has no complete argument, so it can never run
            // OnComplete on the way out.
            isKilled = true;
        }

        internal virtual void Update(float deltaTime)
        {
            elapsed += deltaTime;
            double played = elapsed - delay;
            if (played < 0)
            {
                return;
            }
            if (!isStarted)
            {
                isStarted = true;
                apply = startup == null ? null : startup();
            }
            bool isComplete = played >= duration * loops;
            if (apply != null)
            {
                double loop = duration > 0 ? System.Math.Min(System.Math.Floor(played / duration), loops - 1) : loops - 1;
                double position = duration > 0 ? System.Math.Min((played - loop * duration) / duration, 1.0) : 1.0;
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                {
                    position = 1.0 - position;
                }
                apply((float)Evaluate(ease, position));
            }
            if (isComplete)
            {
                Complete();
            }
        }

        protected void Complete()
        {
            isKilled = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }

        static double Evaluate(Ease ease, double t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutSine:
                    return -(System.Math.Cos(System.Math.PI * t) - 1.0) / 2.0;
                case Ease.InOutQuad:
                    return t < 0.5 ? 2.0 * t * t : 1.0 - System.Math.Pow(-2.0 * t + 2.0, 2.0) / 2.0;
                case Ease.OutQuint:
                    return 1.0 - System.Math.Pow(1.0 - t, 5.0);
                case Ease.InExpo:
                    return t <= 0 ? 0.0 : System.Math.Pow(2.0, 10.0 * t - 10.0);
                case Ease.OutExpo:
                    return t >= 1 ? 1.0 : 1.0 - System.Math.Pow(2.0, -10.0 * t);
                case Ease.OutElastic:
                    return t <= 0 || t >= 1 ? t : System.Math.Pow(2.0, -10.0 * t) * System.Math.Sin((t * 10.0 - 0.75) * 2.0 * System.Math.PI / 3.0) + 1.0;
                case Ease.OutBack:
                    return 1.0 + 2.70158 * System.Math.Pow(t - 1.0, 3.0) + 1.70158 * System.Math.Pow(t - 1.0, 2.0);
                default:
                    // OutQuad, also where no ease is set.
                    return 1.0 - (1.0 - t) * (1.0 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, System.Func<System.Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
        }
    }

    /// <summary>
    /// Intervals and callbacks one after another, from the frame after it is made.
    /// </summary>
    public class Sequence : Tween
    {
        readonly List<(double time, TweenCallback callback)> callbacks = new List<(double, TweenCallback)>();
        int called;

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            callbacks.Add((duration, callback));
            return this;
        }

        /// <summary>
        /// Delay and loops set on a sequence are ignored by this override, unlike DOTween, where
        /// both apply to a sequence.
        /// </summary>
        internal override void Update(float deltaTime)
        {
            elapsed += deltaTime;
            while (!isKilled && called < callbacks.Count && callbacks[called].time <= elapsed + 1e-6)
            {
                callbacks[called++].callback();
            }
            if (!isKilled && elapsed + 1e-6 >= duration)
            {
                Complete();
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween tween)
        {
            // A new scene has no driver yet, and the tweens of the last one are gone with it.
            if (driver == null)
            {
                tweens.Clear();
                driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
        }

        internal static void UpdateAll()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.isKilled)
                {
                    tween.Update(Time.deltaTime);
                }
            }
            tweens.RemoveAll(t => t.isKilled);
        }

        internal static int Kill(object target)
        {
            List<Tween> killed = tweens.FindAll(t => !t.isKilled && t.target == target);
            killed.ForEach(t => t.Kill());
            return killed.Count;
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.UpdateAll();
        }
    }

    public static class DOVirtual
    {
        /// <summary>
        /// The ignoreTimeScale argument is ignored in this stub, and the delay always counts down
        /// on Time.deltaTime; in DOTween the default true makes the call run on unscaled time.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return new Tween { delay = delay, onComplete = callback };
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            // A loops value of -1, which DOTween takes as looping forever, makes the tween
            // complete on its first played frame in this stub, since played >= duration * -1
            // already holds there.
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return t => target.localScale = Vector3.LerpUnclamped(start, endValue, t);
            });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.localScale.y;
                return t => target.localScale = new Vector3(target.localScale.x, start + (endValue - start) * t, target.localScale.z);
            });
        }

        /// <summary>
        /// With snapping the position moves in whole units.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return t =>
                {
                    Vector3 p = Vector3.LerpUnclamped(start, endValue, t);
                    target.localPosition = snapping ? new Vector3((float)System.Math.Round(p.x), (float)System.Math.Round(p.y), (float)System.Math.Round(p.z)) : p;
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.localPosition.y;
                return t => target.localPosition = new Vector3(target.localPosition.x, start + (endValue - start) * t, target.localPosition.z);
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.position;
                return t => target.position = Vector3.LerpUnclamped(start, endValue, t);
            });
        }

        /// <summary>
        /// Fast turns the short way to the given angles; LocalAxisAdd turns on by them, about the
        /// object's own axes, a whole turn included.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Quaternion start = target.localRotation;
                if (mode == RotateMode.LocalAxisAdd)
                {
                    return t => target.localRotation = start * Quaternion.Euler(endValue * t);
                }
                return t => target.localRotation = Quaternion.SlerpUnclamped(start, Quaternion.Euler(endValue), t);
            });
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.volume;
                return t => target.volume = start + (endValue - start) * t;
            });
        }

        /// <summary>
        /// Kills every tween of this target; hands back how many.
        /// </summary>
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }
    }
}
