// Stand-in for DOTween's DG.Tweening.TweenExtensions: controlling a tween (Play, Pause, Kill) and reading its Duration.
namespace DG.Tweening
{
    // Like DOTween, these let a null tween pass (DOTween logs it).
    public static class TweenExtensions
    {
        // A sequence's duration is known as soon as its tweens are placed; loops forever is infinite.
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null)
                return 0f;
            return includeLoops ? t.FullDuration : t.duration;
        }

        // With complete, the tween first jumps to its end and fires OnComplete. Nested tweens are
        // controlled by their sequence.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.sequenceParent != null)
                return;
            if (complete && t.loops >= 0)
                t.Goto(t.FullDuration);
            TweenManager.Kill(t);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.sequenceParent == null)
                t.isPlaying = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.sequenceParent == null && !t.isComplete)
                t.isPlaying = true;
            return t;
        }
    }
}
