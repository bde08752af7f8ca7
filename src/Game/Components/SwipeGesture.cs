using Game.Match;
using Game.Network.RuntimeData;
using Lean;

namespace Game.Components
{
    /// <summary>
    /// Swipe controls: a swipe to the right turns right by the remote rotate power, to the left
    /// turns left.
    /// </summary>
    public class SwipeGesture : IGesture
    {
        private readonly float _rotatePower = RemoteMutableData.controlData.response.control.client.rotatePower;

        public void OnFingerDown(LeanFinger finger) { }
        public void OnFingerSet(LeanFinger finger) { }
        public void OnFingerUp(LeanFinger finger) { }

        public void OnFingerSwipe(LeanFinger finger)
        {
            if (finger.IsOverGui || finger.SwipeDelta.x == 0) return;

            GMatch.Instance.levelController.LocalPlayer.TargetYAngle += finger.SwipeDelta.x > 0 ? _rotatePower : -_rotatePower;
        }
    }
}
