/*
 * Plays the skin content through the shared effect system. It zooms in on push and zooms out on
 * pop unless a one-shot pop override is pending.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class SkinTransition : Transition
{
  [SerializeField] private RectTransform _rectContentRoot;
  [SerializeField] private CanvasGroup _contentCanvasGroup;

  public SkinTransition() { }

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
      // Push takes no override: AdditionalPushEffect is neither read nor cleared here, so any
      // value set on it stays in place.
      SetAnimationEffect(EUIAnimationEffect.ZoomIn);

      Sequence s = (Sequence)Effect.GetAnimation(EUIAnimationType.DoTween,
        _contentCanvasGroup, _rectContentRoot);

      return s;
    }
  }

  public override Sequence Pop
  {
    get
    {
      var effectToUse = EUIAnimationEffect.ZoomOut;

      // The override is reset to None once taken, so it affects only the next pop.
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
