/*
 * Plays the settings content in and out through the shared effect system instead of hand-built
 * tweens. It slides left on push and right on pop unless a one-shot override effect is pending.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class SettingsTransition : Transition
{
  [SerializeField] private RectTransform _rectContentRoot;
  [SerializeField] private CanvasGroup _contentCanvasGroup;

  public SettingsTransition() { }

  /// <summary>
  /// Nothing is recorded or reset here, unlike the hand-tweened transitions.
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

      // The override is cleared as soon as it is read, so it applies to one push only, and a
      // second read of Push falls back to SlideLeft.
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

      // The pop override follows the same one-shot rule, and the pop default is SlideRight.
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
