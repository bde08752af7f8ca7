/*
 * Slides and fades a rate panel. Push moves it from the right to its laid-out x while fading it
 * in. Pop moves it to x = -2000 while fading it out.
 */
using Game.UI;
using UnityEngine;
using DG.Tweening;

public class RateTransition : Transition
{
    [SerializeField]
    private RectTransform _rootTransform;
    [SerializeField]
    private CanvasGroup _rootCanvasGroup;

    private float _targetRootTransformX;

    /// <summary>
    /// Captures the target x, then hides the root: fully transparent and at x = 2000. No
    /// PreInitPush override here resets this before a later push.
    /// </summary>
    public override void Initialize()
    {
        _targetRootTransformX = _rootTransform.anchoredPosition.x;

        _rootCanvasGroup.alpha = 0f;
        _rootTransform.anchoredPosition = new Vector2(2000f, _rootTransform.anchoredPosition.y);
    }

    public override Sequence Push
    {
        get
        {
            var seq = DOTween.Sequence();

            seq.Append(_rootTransform.DOAnchorPosX(_targetRootTransformX, 0.4f));
            // Duration() is read after the 0.4 s slide is appended, so the fade runs for exactly
            // as long as the slide.
            seq.Insert(0f, _rootCanvasGroup.DOFade(1f, seq.Duration()));

            return seq;
        }
    }

    public override Sequence Pop
    {
        get
        {
            var seq = DOTween.Sequence();

            seq.Append(_rootTransform.DOAnchorPosX(-2000f, 0.4f));
            seq.Insert(0f, _rootCanvasGroup.DOFade(0f, seq.Duration()));

            return seq;
        }
    }
}
