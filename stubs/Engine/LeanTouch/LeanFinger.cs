// Stands in for Lean Touch's Lean.LeanFinger: one finger on the screen, as the device moves it.
using UnityEngine;

namespace Lean
{
    public class LeanFinger
    {
        public int Index;

        // Seconds since the finger went down.
        public float Age;

        // No UI is hit-tested here, so the device's fingers are never over the GUI.
        public bool IsOverGui;

        public Vector2 StartScreenPosition;
        public Vector2 LastScreenPosition;
        public Vector2 ScreenPosition;

        public Vector2 SwipeDelta
        {
            get { return ScreenPosition - StartScreenPosition; }
        }

        // The movement over the last frame; the device's held fingers do not move between frames.
        public Vector2 GetScaledSnapshotDelta(float deltaTime)
        {
            return ScreenPosition - LastScreenPosition;
        }
    }
}
