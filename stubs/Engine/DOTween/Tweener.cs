// Stand-in for DOTween's DG.Tweening.Tweener: a tween of one value from its value at start to an end value.
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
            easeType = Ease.OutQuad;
        }

        // Reads the start value; Evaluate sets the value at this eased fraction of the way.
        internal abstract void Capture();

        internal abstract void Evaluate(float fraction);

        internal override void Startup()
        {
            Capture();
        }

        internal override void ApplyAt(float time)
        {
            Evaluate(EaseFunction.Evaluate(easeType, time, duration));
        }

        internal override void RewindValues()
        {
            Evaluate(EaseFunction.Evaluate(easeType, 0f, duration));
        }
    }
}
