using Game.Match;
using Game.Network.RuntimeData;
using Lean;
using UnityEngine;

namespace Game.Components
{
    /// <summary>
    /// Split-screen controls: a finger held on the right half of the screen turns right by the
    /// remote rotate power each frame, on the left half turns left.
    /// </summary>
    public class SplitScreenGesture : IGesture
    {
        private readonly float _rotatePower = RemoteMutableData.controlData.response.control.client.rotatePower;

        public void OnFingerDown(LeanFinger finger) { }

        public void OnFingerSet(LeanFinger finger)
        {
            if (finger.IsOverGui) return;

            var player = GMatch.Instance.levelController.LocalPlayer;
            player.TargetYAngle += finger.ScreenPosition.x > Screen.width / 2f ? _rotatePower : -_rotatePower;
        }

        public void OnFingerUp(LeanFinger finger) { }
        public void OnFingerSwipe(LeanFinger finger) { }
    }
}
