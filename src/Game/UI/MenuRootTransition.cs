/*
 * Supplies a transition whose push and pop are both empty DOTween sequences. Its Initialize and
 * PreInitPush hooks do nothing, so the menu root appears and leaves with no animation.
 */
using DG.Tweening;
using Game.UI;

namespace Game.UI
{
    public class MenuRootTransition : Transition
    {
        public override Sequence Push
        {
            get
            {
                Sequence sequence = DOTween.Sequence();
                return sequence;
            }
        }

        public override Sequence Pop
        {
            get
            {
                Sequence sequence = DOTween.Sequence();
                return sequence;
            }
        }

        public override void Initialize()
        {
        }

        public override void PreInitPush()
        {
        }
    }
}
