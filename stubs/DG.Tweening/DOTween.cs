// Stand-in for the DOTween add-on (DG.Tweening): tweens that move values linearly over their
// duration, with relative ends, yoyo loops and sequences. They advance every frame from a hidden
// behaviour, as DOTween's own does, on scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour
    {
        ErrorsOnly,
    }

    public enum LoopType
    {
        Yoyo,
    }

    public abstract class Tween
    {
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative, started;
        internal float elapsed;

        internal abstract float OneLoop { get; }

        internal float Full => loops < 0 ? float.PositiveInfinity : OneLoop * loops;

        internal abstract void Goto(float position);

        // Plays the tween at that time from its start, loops included.
        internal void GotoElapsed(float time)
        {
            float t = Math.Min(time, Full);
            int loop = OneLoop <= 0 ? 0 : (int)(t / OneLoop);
            float position = t - loop * OneLoop;
            if (t >= Full && loop > 0)
            {
                loop--;
                position = OneLoop;
            }
            Goto(loopType == LoopType.Yoyo && loop % 2 == 1 ? OneLoop - position : position);
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly float duration;
        private Vector3 start, end;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            DOTween.Play(this);
        }

        internal override float OneLoop => duration;

        internal override void Goto(float position)
        {
            if (!started)
            {
                started = true;
                start = getter();
                end = relative ? start + end : end;
            }
            // Values move linearly here. DOTween itself eases by default, with OutQuad, unless
            // another ease is set.
            setter(start + (end - start) * (duration <= 0 ? 1 : position / duration));
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        internal float lastAppended;

        internal override float OneLoop => items.Count == 0 ? 0 : items.Max(i => i.at + i.tween.Full);

        internal override void Goto(float position)
        {
            started = true;
            foreach (var (at, tween) in items.OrderBy(i => i.at))
            {
                if (position >= at || tween.started)
                {
                    tween.GotoElapsed(Math.Max(0, position - at));
                }
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> playing = new List<Tween>();
        private static Updater updater;

        /// <summary>
        /// All three arguments are ignored here. DOTween applies them to its global settings.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (!updater)
            {
                playing.Clear();
                updater = new GameObject("[DOTween]").AddComponent<Updater>();
            }
        }

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
            => new Tweener(getter, setter, endValue, duration);

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Play(sequence);
            return sequence;
        }

        internal static void Play(Tween tween)
        {
            Init();
            playing.Add(tween);
        }

        internal static void Nest(Tween tween) => playing.Remove(tween);

        private sealed class Updater : MonoBehaviour
        {
            private void Update()
            {
                foreach (var tween in playing.ToList())
                {
                    tween.elapsed += Time.deltaTime;
                    tween.GotoElapsed(tween.elapsed);
                    if (tween.elapsed >= tween.Full) playing.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => DOTween.To(() => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
            => DOTween.To(() => target.position, v => target.position = new Vector3(v.x, target.position.y, target.position.z), new Vector3(endValue, 0, 0), duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
            => DOTween.To(() => target.position, v => target.position = new Vector3(target.position.x, v.y, target.position.z), new Vector3(0, endValue, 0), duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
            => DOTween.To(() => target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => DOTween.To(() => target.localScale, v => target.localScale = new Vector3(target.localScale.x, v.y, target.localScale.z), new Vector3(0, endValue, 0), duration);
    }

    public static class TweenExtensions
    {
        public static float Duration(this Tween t, bool includeLoops = true) => includeLoops ? t.Full : t.OneLoop;
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.relative = true;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) => s.Insert(s.OneLoop, t, true);

        public static Sequence Join(this Sequence s, Tween t) => s.Insert(s.lastAppended, t);

        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s.Insert(atPosition, t, false);

        private static Sequence Insert(this Sequence s, float at, Tween t, bool append)
        {
            DOTween.Nest(t);
            s.items.Add((at, t));
            if (append) s.lastAppended = at;
            return s;
        }
    }
}
