/*
 * Plays the stages content through the shared effect system under the settings screen's rules:
 * SlideLeft on push and SlideRight on pop, each replaceable once by a pending override.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;
public class StagesTransition : Transition
{
  [SerializeField] private RectTransform _rectContentRoot;
  [SerializeField] private CanvasGroup _contentCanvasGroup;

  public StagesTransition() { }

  /// <summary>
  /// No positions are captured; the effect receives the content root and canvas group directly.
  /// </summary>
  public override void Initialize()
  {
  }

  public override void PreInitPush()
  {
  }

  public override Sequence Push
  {
    get
    {
      var effectToUse = EUIAnimationEffect.SlideLeft;

      // Reading Push consumes AdditionalPushEffect, so evaluating the property twice for one
      // transition gives the override first and then SlideLeft.
      if (AdditionalPushEffect != EUIAnimationEffect.None)
      {
        effectToUse = AdditionalPushEffect;
        AdditionalPushEffect = EUIAnimationEffect.None;
      }

      SetAnimationEffect(effectToUse);

      Sequence s = (Sequence)Effect.GetAnimation(EUIAnimationType.DoTween,
        _contentCanvasGroup, _rectContentRoot);

      return s;
    }
  }

  public override Sequence Pop
  {
    get
    {
      var effectToUse = EUIAnimationEffect.SlideRight;

      // Pop uses the same consumption rule: the override is set back to None before the animation
      // is built.
      if (AdditionalPopEffect != EUIAnimationEffect.None)
      {
        effectToUse = AdditionalPopEffect;
        AdditionalPopEffect = EUIAnimationEffect.None;
      }

      SetAnimationEffect(effectToUse);

      Sequence s = (Sequence)Effect.GetAnimation(EUIAnimationType.DoTween,
        _contentCanvasGroup, _rectContentRoot);

      return s;
    }
  }
}
