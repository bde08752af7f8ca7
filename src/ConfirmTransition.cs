/*
 * Slides a root panel in from the right while fading it in, and out to the left while fading it
 * out, each over 0.4 s.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class ConfirmTransition : Transition
{
    [SerializeField]
    private RectTransform _rootTransform;
    [SerializeField]
    private CanvasGroup _rootCanvasGroup;
    private float _targetRootTransformX;

    public override void Initialize()
    {
        // Caches the resting X before moving the root to x 2000 at zero alpha, which is the state
        // the first Push starts from.
        _targetRootTransformX = _rootTransform.anchoredPosition.x;

        _rootCanvasGroup.alpha = 0f;
        _rootTransform.anchoredPosition = new Vector2(2000f, _rootTransform.anchoredPosition.y);
    }

    public override Sequence Push
    {
        get
        {
            Sequence sequence = DOTween.Sequence(); 
            sequence.Append(_rootTransform.DOAnchorPosX(_targetRootTransformX, 0.4f));
            // This is inserted after the append, so Duration() is 0.4 and the fade spans the whole
            // slide. Push tweens from the root's current X, which is -2000 after a completed Pop.
            sequence.Insert(0f, _rootCanvasGroup.DOFade(1f, sequence.Duration()));

            return sequence;
        }
    }

    public override Sequence Pop
    {
        get
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Append(_rootTransform.DOAnchorPosX(-2000f, 0.4f));
            sequence.Insert(0f, _rootCanvasGroup.DOFade(0f, sequence.Duration()));

            return sequence;
        }
    }
}
