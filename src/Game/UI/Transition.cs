/*
 * Holds a set of serialized animation effects and lets a caller pick one by its enum value, which
 * then sits in Effect. Subclasses supply Initialize and build the Push and Pop DOTween sequences.
 * PreInitPush is an empty hook that subclasses may override.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.UI
{
    public abstract class Transition : MonoBehaviour
    {
        [SerializeField] private UIAnimationEffect[] uiRects;

        public UIAnimationEffect Effect { get; private set; }

        public EUIAnimationEffect AdditionalPushEffect { get; set; }
        public EUIAnimationEffect AdditionalPopEffect { get; set; }

        //Call this method for player choice between few animation implimenetation for one transition 
        public void SetAnimationEffect(EUIAnimationEffect effect)
        {
            Effect = GetAnimationEffect(effect);
        }

        /// <summary>
        /// Scans the array and returns the first entry whose animationEffect matches. With no match
        /// it logs a warning and returns null, so SetAnimationEffect leaves Effect null.
        /// </summary>
        private UIAnimationEffect GetAnimationEffect(EUIAnimationEffect effectType)
        {
            for (int i = 0; i < uiRects.Length; i++)
            {
                if (effectType == uiRects[i].animationEffect)
                {
                    return uiRects[i];
                }
            }

            Debug.LogWarning("Effect " + effectType + " not found");
            return null;
        }

        public abstract void Initialize();

        public virtual void PreInitPush()
        {

        }

        public abstract Sequence Push { get; }
        public abstract Sequence Pop { get; }
    }
}
