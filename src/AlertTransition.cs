/*
 * Moves a panel in and out horizontally with a matching fade. Initialize records the laid-out x as
 * the return target, then hides the panel at x = 2000; Push slides back to that target and Pop
 * slides to x = -2000, both over 0.4 s.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

public class AlertTransition : Transition {

    [SerializeField] private RectTransform _rootTransform;
    [SerializeField] private CanvasGroup _rootCanvasGroup;

    private float _targetRootTransformX;

    public override void Initialize() {
        _targetRootTransformX = _rootTransform.anchoredPosition.x;

        _rootCanvasGroup.alpha = 0;
        _rootTransform.anchoredPosition = new Vector2(2000, _rootTransform.anchoredPosition.y);
    }

    public override Sequence Push {
        get {
            Sequence uiSequence = DOTween.Sequence();
            uiSequence.Append(_rootTransform.DOAnchorPosX(_targetRootTransformX, 0.4f));
            uiSequence.Insert(0, _rootCanvasGroup.DOFade(1, uiSequence.Duration()));

            return uiSequence;
        }
    }

    public override Sequence Pop {
        get {
            // Each read builds a new sequence, and DOAnchorPosX starts from the current position,
            // so a Push after a Pop enters from x = -2000 rather than 2000.
            Sequence uiSequence = DOTween.Sequence();
            uiSequence.Append(_rootTransform.DOAnchorPosX(-2000, 0.4f));
            uiSequence.Insert(0, _rootCanvasGroup.DOFade(0, uiSequence.Duration()));

            return uiSequence;
        }
    }

}
