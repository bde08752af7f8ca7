/*
 * Slides a panel in from the right and out to the left, fading it with the move. Initialize must
 * run before Push, since it stores the laid-out x as the slide-in target and then parks the panel,
 * invisible, at x = 2000.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class AdTransition : Transition {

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
            // Duration() is read after the Append, so the fade lasts the same 0.4 s as the slide;
            // read before it, the sequence would still be empty and the fade would last 0 s.
            uiSequence.Insert(0, _rootCanvasGroup.DOFade(1, uiSequence.Duration()));

            return uiSequence;
        }
    }

    public override Sequence Pop {
        get {
            Sequence uiSequence = DOTween.Sequence();
            uiSequence.Append(_rootTransform.DOAnchorPosX(-2000, 0.4f));
            uiSequence.Insert(0, _rootCanvasGroup.DOFade(0, uiSequence.Duration()));

            return uiSequence;
        }
    }

}
