// Stand-in for DOTween's DG.Tweening.Core.TweenerCore<T1,T2,TPlugOptions> and its getter/setter delegates.
using System;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T2 startValue, endValue;
        // The start value read from the current one, and the value at a fraction from start to end
        // (given the current value, for tweens of one axis).
        internal Func<T1, T2> toStart;
        internal Func<T1, T2, T2, float, T1> lerp;

        internal override void Capture()
        {
            startValue = toStart(getter());
        }

        internal override void Evaluate(float fraction)
        {
            setter(lerp(getter(), startValue, endValue, fraction));
        }
    }
}
