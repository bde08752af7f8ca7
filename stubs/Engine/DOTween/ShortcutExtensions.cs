// Stand-in for DOTween's DG.Tweening.ShortcutExtensions: the DO* tweens of Transform, Material and Camera values.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Builds each DO* tween by giving TweenFactory the target, a getter and a setter over one of
    /// its properties, and the end value and duration; the float DOScale only widens its value to
    /// the same end on all three axes.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static TweenerCore<float, float, FloatOptions> DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return TweenFactory.FloatTween(target, () => target.fieldOfView, x => target.fieldOfView = x, endValue, duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOFloat(this Material target, float endValue, string property, float duration)
        {
            return TweenFactory.FloatTween(target, () => target.GetFloat(property), x => target.SetFloat(property, x), endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenFactory.Vector3Tween(target, () => target.position, x => target.position = x, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenFactory.Vector3Tween(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return TweenFactory.Vector3Tween(target, () => target.localPosition, x => target.localPosition = x,
                new Vector3(0f, endValue, 0f), duration, 1);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenFactory.RotationTween(target, () => target.rotation, x => target.rotation = x, endValue, duration, mode);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenFactory.Vector3Tween(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }
    }
}
