/*
 * Slides the content in on push and out on pop through the shared Effect, applied to the content
 * canvas group and root rect. By default it uses SlideLeft to enter and SlideRight to leave, and
 * either can be replaced once.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class GameSettingsTransition : Transition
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
            EUIAnimationEffect effect = EUIAnimationEffect.SlideLeft;
            // An override is consumed here: resetting it to None makes the next push fall back to
            // SlideLeft.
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
            EUIAnimationEffect effect = EUIAnimationEffect.SlideRight;
            // A pending pop override replaces SlideRight for this pop only.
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
