/*
 * Zooms the player info content in on push and out on pop, using the shared effect helper on a
 * canvas group and root rect. A one-shot override in AdditionalPushEffect or AdditionalPopEffect
 * replaces the default zoom for a single transition.
 */
using DG.Tweening;
using UnityEngine;
using Game.UI;

public class PlayerInfoTransition : Transition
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
            EUIAnimationEffect effect = EUIAnimationEffect.ZoomIn;
            if (AdditionalPushEffect != EUIAnimationEffect.None)
            {
                // The override is cleared once it is read, so the following push goes back to
                // ZoomIn.
                effect = AdditionalPushEffect;
                AdditionalPushEffect = EUIAnimationEffect.None;
            }
            SetAnimationEffect(effect);
            // The effect chosen above is passed on through SetAnimationEffect, and the result is
            // cast to a DOTween Sequence.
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
                AdditionalPopEffect = EUIAnimationEffect.None;
            }
            SetAnimationEffect(effect);
            Sequence sequence = (Sequence)Effect.GetAnimation(EUIAnimationType.DoTween, _contentCanvasGroup, _rectContentRoot);
            return sequence;
        }
    }
}
