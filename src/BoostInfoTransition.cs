/*
 * Plays a zoom-in when the panel is pushed and a zoom-out when it is popped, building both through
 * the shared Effect on the content canvas group and root rect.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class BoostInfoTransition : Transition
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
            // Push always uses ZoomIn and, unlike Pop, ignores AdditionalPushEffect.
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
            // A pending pop override replaces ZoomOut once and is then reset to None.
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
