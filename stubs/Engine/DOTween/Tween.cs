// Stand-in for DOTween's DG.Tweening.Tween: the timing every tween and sequence shares (delay, loops, ease, callbacks, kill).
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool autoKill = true;
        internal bool startupDone;
        internal bool creationLocked;
        internal Sequence sequenceParent;
        internal UnityEngine.Object target;
        internal Ease easeType;
        internal float duration;
        internal float delay, elapsedDelay;
        internal bool delayComplete = true;
        internal int loops = 1;
        internal int completedLoops;
        internal float position;
        internal TweenCallback onComplete;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        // A tween made on an object that has since been destroyed (DOTween's safe mode drops it).
        internal bool TargetDestroyed
        {
            get { return (object)target != null && target == null; }
        }

        internal abstract void Startup();

        // Sets the state at this time of the current loop.
        internal abstract void ApplyAt(float time);

        // Puts the values back where the first loop starts.
        internal abstract void RewindValues();

        internal void Advance(float deltaTime)
        {
            if (!delayComplete)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay)
                    return;
                deltaTime = elapsedDelay - delay;
                delayComplete = true;
            }
            Goto(completedLoops * duration + position + deltaTime);
        }

        // Moves to this elapsed time (loops included, delay excluded) and completes at the end.
        internal void Goto(float to)
        {
            if (!active || isComplete)
                return;
            if (!startupDone)
            {
                startupDone = true;
                creationLocked = true;
                Startup();
            }
            if (to >= FullDuration)
            {
                isComplete = true;
                completedLoops = loops;
                position = duration;
                ApplyAt(duration);
                if (!active)
                    return;
                isPlaying = false;
                if (onComplete != null)
                    onComplete();
                if (autoKill && sequenceParent == null && active)
                    TweenManager.Kill(this);
                return;
            }
            int loop = duration > 0f ? (int)(to / duration) : 0;
            if (loop > completedLoops)
            {
                ApplyAt(duration);
                if (!active)
                    return;
                RewindValues();
                completedLoops = loop;
            }
            position = to - loop * duration;
            ApplyAt(position);
        }

        internal void Rewind()
        {
            isComplete = false;
            completedLoops = 0;
            position = 0f;
            if (startupDone)
                RewindValues();
        }

        internal void Restart()
        {
            if (!active)
                return;
            Rewind();
            elapsedDelay = 0f;
            delayComplete = delay <= 0f;
            isPlaying = true;
        }
    }
}
