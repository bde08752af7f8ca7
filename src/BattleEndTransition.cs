/*
 * Picks a slide effect for push and pop and hands it to SetAnimationEffect, letting a one-time
 * override replace the default, without building a tween of its own.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class BattleEndTransition : Transition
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
            // The override is consumed here: resetting it to None means the next push falls back
            // to SlideLeft.
            if (AdditionalPushEffect != EUIAnimationEffect.None)
            {
                effect = AdditionalPushEffect;
                AdditionalPushEffect = EUIAnimationEffect.None;
            }
            SetAnimationEffect(effect);
            // Returns null, so callers get no Sequence from this transition for either direction.
            return null;
        }
    }

    public override Sequence Pop
    {
        get
        {
            EUIAnimationEffect effect = EUIAnimationEffect.SlideRight;
            if (AdditionalPopEffect != EUIAnimationEffect.None)
            {
                effect = AdditionalPopEffect;
                AdditionalPopEffect = EUIAnimationEffect.None;
            }
            SetAnimationEffect(effect);
            return null;
        }
    }
}
