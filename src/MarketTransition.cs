/*
 * Zooms the content in on push and out on pop through the shared Effect, applied to the content
 * canvas group and root rect. Either direction can take a one-time override effect instead of its
 * default.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class MarketTransition : Transition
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
            // A non-None AdditionalPushEffect wins once and is cleared, so later pushes go back to
            // ZoomIn.
            if (AdditionalPushEffect != EUIAnimationEffect.None)
            {
                effect = AdditionalPushEffect;
                AdditionalPushEffect = EUIAnimationEffect.None;
            }
            SetAnimationEffect(effect);
            // The result is cast to Sequence, so GetAnimation must yield one for the DoTween type.
            Sequence sequence = (Sequence)Effect.GetAnimation(EUIAnimationType.DoTween, _contentCanvasGroup, _rectContentRoot);
            return sequence;
        }
    }

    public override Sequence Pop
    {
        get
        {
            EUIAnimationEffect effect = EUIAnimationEffect.ZoomOut;
            // Same one-shot rule as Push: an override replaces ZoomOut for this pop only.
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
