// Stand-in for DOTween (DG.Tweening): tweens run over frames by a hidden runner object and call OnComplete.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Unlike DOTween, these tweens have no Kill, pause, loops or ease choice: once started they
    /// run to the end, stopping early only if their Unity target is destroyed.
    /// </summary>
    public abstract class Tween
    {
        internal float duration, elapsed;
        internal System.Action<float> apply;
        internal Object target;
        internal TweenCallback onComplete;
        // Eases out (DOTween's default OutQuad); returns true when done.
        internal bool Step(float dt)
        {
            if (!ReferenceEquals(target, null) && target == null) return true;
            elapsed += dt;
            float t = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
            apply(t * (2f - t));
            if (t < 1f) return false;
            if (onComplete != null) onComplete();
            return true;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        /// <summary>
        /// Only int and long overloads exist here; DOTween also offers float, Vector3, Color and
        /// other getters.
        /// </summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = getter();
            return Start(null, duration, t => setter((int)System.Math.Round(from + (endValue - from) * (double)t)));
        }

        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
        {
            long from = getter();
            return Start(null, duration, t => setter((long)System.Math.Round(from + (endValue - from) * (double)t)));
        }

        internal static Tweener Start(Object target, float duration, System.Action<float> apply)
        {
            var tw = new Tweener { target = target, duration = duration, apply = apply };
            DOTweenRunner.Get().tweens.Add(tw);
            return tw;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.localPosition;
            return DOTween.Start(target, duration, t =>
            {
                Vector3 v = Vector3.LerpUnclamped(from, endValue, t);
                target.localPosition = snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
            });
        }
    }

    internal class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner instance;
        internal readonly List<Tween> tweens = new List<Tween>();

        internal static DOTweenRunner Get()
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenRunner>();
            }
            return instance;
        }

        void Update()
        {
            foreach (var tw in tweens.ToArray())
                if (tw.Step(Time.deltaTime)) tweens.Remove(tw);
        }
    }
}
