/*
 * Turns Lean Touch finger callbacks into yaw changes for the local player, with a UI touch marker
 * showing where the turn input is. A single touch held in the outer left or right band of the
 * screen shifts TargetYAngle by the configured rotate power each time OnFingerSet runs. With two
 * touches, a finger older than 0.2s latches a two-finger mode, after which that finger's
 * horizontal drift since it went down turns at half power. Any finger lifting clears that latch.
 */
using System;
using Facebook.Unity;
using Game.Managers;
using Game.Match;
using Game.Network.RuntimeData;
using Lean;
using Garmerel.Utils;
using UnityEngine;
using Object = System.Object;

namespace Game.Components
{
    public class MultiTouchGesture : IGesture
    {
        /// <summary>
        /// Step added to or subtracted from TargetYAngle on each one-finger call; the two-finger
        /// mode uses half of it.
        /// </summary>
        private readonly float _rotatePower;

        /// <summary>
        /// Set by HandleTwoFingers once a finger has been down over 0.2s with two touches, and
        /// cleared in OnFingerUp.
        /// </summary>
        private bool _isDoubleTap;

        private LeanFinger _targetFinger;

        public MultiTouchGesture()
        {
            // Read once here, so later changes to the remote control data do not reach an existing
            // gesture.
            _rotatePower = RemoteMutableData.controlData.response.control.client.rotatePower;
        }

        public void OnFingerDown(LeanFinger finger)
        {
            if (finger.IsOverGui) return;

            // Only the outer bands show the marker; for a 1000px-wide screen that is x above 600
            // or below 400, so the 400–600 centre does nothing.
            if (IsTapZone(finger))
            {
                FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarker.transform.position = finger.ScreenPosition;
                FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarkerImage.enabled = true;
            }
        }

        public void OnFingerSet(LeanFinger finger)
        {
            if (finger.IsOverGui) return;

            float tapThreshold = LeanTouch.Instance.TapThreshold;
            float swipeThreshold = LeanTouch.Instance.SwipeThreshold;

            // Input.touchCount counts all raw touches, so three or more touches fall through and
            // do nothing.
            if (Input.touchCount == 1)
            {
                HandleOneFinger(finger, tapThreshold, swipeThreshold);
            }
            else if (Input.touchCount == 2)
            {
                HandleTwoFingers(finger, tapThreshold);
            }
        }

        public void OnFingerUp(LeanFinger finger)
        {
            // The latch is cleared by whichever finger lifts, not only by _targetFinger.
            if (_isDoubleTap)
            {
                _isDoubleTap = false;

                _targetFinger = null;
            }

            // The marker is hidden only when the finger with index 0 or 1 lifts.
            if (finger.Index == 0 || finger.Index == 1)
            {
                FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarkerImage.enabled = false;
            }
        }

        public void OnFingerSwipe(LeanFinger finger)
        {
        }

        private void HandleOneFinger(LeanFinger finger, float tapThreshold, float swipeThreshold)
        {
            var oneFingerDelta = finger.GetScaledSnapshotDelta(tapThreshold);

            // Turning here depends only on screen position, not on the tap or swipe thresholds.
            HandleOneFingerTap(finger);
        }

        private void HandleOneFingerTap(LeanFinger finger)
        {
            if (IsRightTap(finger))
            {
                // Because this runs on each set call, holding the finger keeps adding _rotatePower
                // and the turn keeps growing.
                FastSingleton<GMatch>.Instance.levelController.LocalPlayer.TargetYAngle += _rotatePower;
                FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarker.transform.position = finger.ScreenPosition;

                // Once the finger is older than 1s, the tutorial event fires on every further
                // call, not just once.
                if (Singleton<TutorialManager>.Instance.TutorialAvailable && finger.Age > 1f)
                {
                    Singleton<EventManager>.Instance.CallOnRightTurnCompleted();
                }
            }
            else if (IsLeftTap(finger))
            {
                FastSingleton<GMatch>.Instance.levelController.LocalPlayer.TargetYAngle -= _rotatePower;
                FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarker.transform.position = finger.ScreenPosition;

                if (Singleton<TutorialManager>.Instance.TutorialAvailable && finger.Age > 1f)
                {
                    Singleton<EventManager>.Instance.CallOnLeftTurnCompleted();
                }
            }
        }

        private void HandleOneFingerSwipe(LeanFinger finger, Vector2 oneFingerDelta)
        {
            if (oneFingerDelta.normalized.x > 0)
            {
                FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarkerImage.enabled = true;

                FastSingleton<GMatch>.Instance.levelController.LocalPlayer.TargetYAngle += _rotatePower;

                FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarker.transform.position = finger.ScreenPosition;
            }
            else if (oneFingerDelta.normalized.x < 0)
            {
                FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarkerImage.enabled = true;

                FastSingleton<GMatch>.Instance.levelController.LocalPlayer.TargetYAngle -= _rotatePower;

                FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarker.transform.position = finger.ScreenPosition;
            }
        }

        private void HandleTwoFingers(LeanFinger finger, float tapThreshold)
        {
            if (_isDoubleTap)
            {
                // _targetFinger is the finger whose hold latched the two-finger mode.
                if (_targetFinger != null)
                {
                    // The comparison is between where the finger started and where it is now. For
                    // example, start x 300 and last x 350 turns right by _rotatePower / 2. If the
                    // two are equal, the angle does not change but the marker is still shown.
                    if (_targetFinger.StartScreenPosition.x < _targetFinger.LastScreenPosition.x)
                    {

                        FastSingleton<GMatch>.Instance.levelController.LocalPlayer.TargetYAngle += _rotatePower / 2f;

                        FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarker.transform.position =
                            _targetFinger.ScreenPosition;
                    }
                    else if (_targetFinger.StartScreenPosition.x > _targetFinger.LastScreenPosition.x)
                    {

                        FastSingleton<GMatch>.Instance.levelController.LocalPlayer.TargetYAngle -= _rotatePower / 2f;

                        FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarker.transform.position =
                            _targetFinger.ScreenPosition;
                    }

                    FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarkerImage.enabled = true;
                }
                else
                {
                    // The latch is on but no finger is stored, so no turn is applied and the
                    // marker is hidden.
                    FastSingleton<GMatch>.Instance.levelController.uiGameController.touchMarkerImage.enabled = false;
                }
            }
            else if (finger.Age > 0.2f)
            {
                // The first finger passed in whose age exceeds 0.2s becomes the target; later set
                // calls take the branch above instead.
                _isDoubleTap = true;
                _targetFinger = finger;
            }
        }

        private bool IsTapZone(LeanFinger finger)
        {
            // The two bands exclude the 40%–60% centre of the screen width, matching IsRightTap or
            // IsLeftTap.
            return finger.ScreenPosition.x > Screen.width * 0.6f || finger.ScreenPosition.x < Screen.width * 0.4f;
        }

        private bool IsRightTap(LeanFinger finger)
        {
            return finger.ScreenPosition.x > Screen.width * 0.6f;
        }

        private bool IsLeftTap(LeanFinger finger)
        {
            return finger.ScreenPosition.x < Screen.width * 0.4f;
        }
    }
}
