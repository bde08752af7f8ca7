/*
 * Slides and fades a single root element. Push brings it from the right to its laid-out x while
 * fading in, and Pop moves it out left while fading out.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class StandbyTransition : Transition
{
  [SerializeField] private RectTransform _rootTransform;
  [SerializeField] private CanvasGroup _rootCanvasGroup;

  private float _targetRootTransformX;

  public StandbyTransition() { }

  public override void Initialize()
  {
    _targetRootTransformX = _rootTransform.anchoredPosition.x;
    // The hidden state is set here, not in PreInitPush, which this class doesn't override. After a
    // Pop the root rests at x = -2000 with alpha 0.
    _rootCanvasGroup.alpha = 0f;
    _rootTransform.anchoredPosition = new Vector2(2000f, _rootTransform.anchoredPosition.y);
  }

  public override Sequence Push
  {
    get
    {
      Sequence s = DOTween.Sequence();

      s.Append(_rootTransform.DOAnchorPosX(_targetRootTransformX, 0.4f));
      // s.Duration() is 0.4 after the Append, so the fade and the slide finish together.
      s.Insert(0f, _rootCanvasGroup.DOFade(1f, s.Duration()));

      return s;
    }
  }

  public override Sequence Pop
  {
    get
    {
      Sequence s = DOTween.Sequence();

      s.Append(_rootTransform.DOAnchorPosX(-2000f, 0.4f));
      s.Insert(0f, _rootCanvasGroup.DOFade(0f, s.Duration()));

      return s;
    }
  }
}
