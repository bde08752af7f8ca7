// Stand-in for DOTween's plugins: how a tween of each kind of value reads its start and sets its value on the way.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenFactory
    {
        private static float Lerp(float a, float b, float f)
        {
            return a + (b - a) * f;
        }

        private static float Turn(float change, RotateMode mode)
        {
            if (mode == RotateMode.FastBeyond360)
                return change;
            change %= 360f;
            return change > 180f ? change - 360f : change < -180f ? change + 360f : change;
        }

        internal static TweenerCore<T1, T2, TPlugOptions> Make<T1, T2, TPlugOptions>(UnityEngine.Object target,
            DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            Func<T1, T2> toStart, Func<T1, T2, T2, float, T1> lerp) where TPlugOptions : struct
        {
            var t = new TweenerCore<T1, T2, TPlugOptions>
            {
                target = target, getter = getter, setter = setter, endValue = endValue, duration = duration,
                toStart = toStart, lerp = lerp
            };
            TweenManager.Add(t);
            return t;
        }

        internal static TweenerCore<float, float, FloatOptions> FloatTween(UnityEngine.Object target,
            DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make<float, float, FloatOptions>(target, getter, setter, endValue, duration,
                v => v, (c, a, b, f) => Lerp(a, b, f));
        }

        // axis -1 moves the whole vector, 0/1/2 only x/y/z (the others keep their current values).
        internal static TweenerCore<Vector3, Vector3, VectorOptions> Vector3Tween(UnityEngine.Object target,
            DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, int axis = -1)
        {
            return Make<Vector3, Vector3, VectorOptions>(target, getter, setter, endValue, duration,
                v => v, (c, a, b, f) => new Vector3(
                    axis < 0 || axis == 0 ? Lerp(a.x, b.x, f) : c.x,
                    axis < 0 || axis == 1 ? Lerp(a.y, b.y, f) : c.y,
                    axis < 0 || axis == 2 ? Lerp(a.z, b.z, f) : c.z));
        }

        internal static TweenerCore<Vector2, Vector2, VectorOptions> Vector2Tween(UnityEngine.Object target,
            DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration, int axis)
        {
            return Make<Vector2, Vector2, VectorOptions>(target, getter, setter, endValue, duration,
                v => v, (c, a, b, f) => new Vector2(
                    axis == 0 ? Lerp(a.x, b.x, f) : c.x,
                    axis == 1 ? Lerp(a.y, b.y, f) : c.y));
        }

        internal static TweenerCore<Color, Color, ColorOptions> ColorTween(UnityEngine.Object target,
            DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration, bool alphaOnly)
        {
            return Make<Color, Color, ColorOptions>(target, getter, setter, endValue, duration,
                v => v, (c, a, b, f) => alphaOnly
                    ? new Color(c.r, c.g, c.b, Lerp(a.a, b.a, f))
                    : new Color(Lerp(a.r, b.r, f), Lerp(a.g, b.g, f), Lerp(a.b, b.b, f), Lerp(a.a, b.a, f)));
        }

        // Euler angles from the start ones; Fast turns each axis the short way round, FastBeyond360
        // turns by the whole difference.
        internal static TweenerCore<Quaternion, Vector3, QuaternionOptions> RotationTween(UnityEngine.Object target,
            DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            return Make<Quaternion, Vector3, QuaternionOptions>(target, getter, setter, endValue, duration,
                q => q.eulerAngles, (c, a, b, f) => Quaternion.Euler(
                    a.x + Turn(b.x - a.x, mode) * f, a.y + Turn(b.y - a.y, mode) * f, a.z + Turn(b.z - a.z, mode) * f));
        }
    }
}
