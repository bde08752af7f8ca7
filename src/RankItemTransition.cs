/*
 * Zooms the rank item content in on push and out on pop through the shared effect helper. Push
 * always uses ZoomIn and ignores AdditionalPushEffect. Pop uses ZoomOut unless AdditionalPopEffect
 * has been set.
 */
using DG.Tweening;
using UnityEngine;
using Game.UI;

public class RankItemTransition : Transition
{
    [SerializeField]
    private RectTransform _rectContentRoot;
    [SerializeField]
    private CanvasGroup _contentCanvasGroup;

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
            SetAnimationEffect(EUIAnimationEffect.ZoomIn);
            Sequence sequence = (Sequence)Effect.GetAnimation(EUIAnimationType.DoTween, _contentCanvasGroup, _rectContentRoot);
            return sequence;
        }
    }

    public override Sequence Pop
    {
        get
        {
            EUIAnimationEffect effect = EUIAnimationEffect.ZoomOut;
            if (AdditionalPopEffect != EUIAnimationEffect.None)
            {
                effect = AdditionalPopEffect;
                // The pop override is cleared after one use, so later pops fall back to ZoomOut.
                AdditionalPopEffect = EUIAnimationEffect.None;
            }
            SetAnimationEffect(effect);
            // The chosen effect builds the tween on the canvas group and root rect, and the result
            // is cast to a Sequence.
            Sequence sequence = (Sequence)Effect.GetAnimation(EUIAnimationType.DoTween, _contentCanvasGroup, _rectContentRoot);
            return sequence;
        }
    }
}
