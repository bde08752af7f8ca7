// Stands in for Lean Touch's Lean.LeanTouch: its thresholds and the static finger events the device raises.
using System;
using UnityEngine;

namespace Lean
{
    public class LeanTouch : MonoBehaviour
    {
        public static LeanTouch Instance { get; set; }

        public static Action<LeanFinger> OnFingerDown;
        public static Action<LeanFinger> OnFingerSet;
        public static Action<LeanFinger> OnFingerUp;
        public static Action<LeanFinger> OnFingerSwipe;

        // Seconds a finger may be held and still count as a tap.
        public float TapThreshold = 0.2f;

        // Pixels a finger must move to count as a swipe.
        public float SwipeThreshold = 50f;

        void OnEnable()
        {
            Instance = this;
        }

        void OnDisable()
        {
            if (ReferenceEquals(Instance, this))
                Instance = null;
        }
    }
}
