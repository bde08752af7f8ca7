// Stand-in for DOTween's DG.Tweening.ShortcutExtensions46: the DO* tweens of uGUI values (anchored position, fades, colour, fill, slider).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        /// <summary>
        /// DOTween's DOAnchorPosX, DOAnchorPosY and DOValue also take an optional snapping flag
        /// that rounds the values to whole numbers, but these stubs have no such option.
        /// </summary>
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return TweenFactory.Vector2Tween(target, () => target.anchoredPosition, x => target.anchoredPosition = x,
                new Vector2(endValue, 0f), duration, 0);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return TweenFactory.Vector2Tween(target, () => target.anchoredPosition, x => target.anchoredPosition = x,
                new Vector2(0f, endValue), duration, 1);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        {
            return TweenFactory.ColorTween(target, () => target.color, x => target.color = x, endValue, duration, false);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenFactory.FloatTween(target, () => target.alpha, x => target.alpha = x, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return TweenFactory.ColorTween(target, () => target.color, x => target.color = x,
                new Color(0f, 0f, 0f, endValue), duration, true);
        }

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
        {
            return TweenFactory.FloatTween(target, () => target.fillAmount, x => target.fillAmount = x, endValue, duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOValue(this Slider target, float endValue, float duration)
        {
            return TweenFactory.FloatTween(target, () => target.value, x => target.value = x, endValue, duration);
        }
    }
}
