// Stand-in for DOTween's DG.Tweening.DOTween (Sequence, To) with its tween list and the hidden object whose Update runs them.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTween
    {
        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            TweenManager.Add(sequence);
            return sequence;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenFactory.FloatTween(null, getter, setter, endValue, duration);
        }
    }

    // The playing tweens that are not nested in a sequence, advanced each frame in their order.
    internal static class TweenManager
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static DOTweenComponent _component;

        internal static void Add(Tween t)
        {
            if (_component == null)
            {
                // The objects of an earlier run are gone (EngineLoop.Reset), and so are its tweens.
                _tweens.Clear();
                var go = new GameObject("[DOTween]");
                _component = go.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(go);
            }
            _tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            _tweens.Remove(t);
        }

        internal static void Kill(Tween t)
        {
            if (!t.active)
                return;
            t.active = false;
            t.isPlaying = false;
            _tweens.Remove(t);
            var sequence = t as Sequence;
            if (sequence != null)
                sequence.KillNested();
        }

        internal static void Update(float deltaTime)
        {
            foreach (var t in _tweens.ToArray())
            {
                if (!t.active || !t.isPlaying)
                    continue;
                if (t.TargetDestroyed)
                {
                    Kill(t);
                    continue;
                }
                // Safe mode, DOTween's default: a tween whose target is missing is killed quietly.
                try { t.Advance(deltaTime); }
                catch (System.NullReferenceException) { Kill(t); }
            }
        }

        internal static void Clear(DOTweenComponent component)
        {
            if ((object)component == _component)
                _tweens.Clear();
        }
    }
}

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }

        void OnDestroy()
        {
            TweenManager.Clear(this);
        }
    }
}
