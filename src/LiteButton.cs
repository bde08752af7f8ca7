/*
 * A UIButton whose press animation is a DOTween scale bounce: up to 1.12, down to 0.70, up to 1.10
 * and back to 1.00, four steps of 0.16 seconds, 0.64 seconds in all.
 */
using UnityEngine;
using DG.Tweening;
using Game.UI;

public class LiteButton : UIButton
{
    const float DELAY = 0.16f;

    public override object Animation
    {
        get
        {
            // A new sequence is built on every read of the property.
            var sequence = DOTween.Sequence();
            sequence.Append(transform.DOScale(new Vector3(1.12f, 1.12f, 1.12f), 0.16f));
            sequence.Append(transform.DOScale(new Vector3(0.70f, 0.70f, 0.70f), 0.16f));
            sequence.Append(transform.DOScale(new Vector3(1.10f, 1.10f, 1.10f), 0.16f));
            sequence.Append(transform.DOScale(new Vector3(1.00f, 1.00f, 1.00f), 0.16f));
            return sequence;
        }
    }

    public override EUIAnimationType UiAnimationType
    {
        get
        {
            return EUIAnimationType.DoTween;
        }
    }
}
