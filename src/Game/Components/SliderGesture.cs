using Lean;

namespace Game.Components
{
    /// <summary>
    /// Slider controls: the HUD's steering slider turns the player by itself, so the fingers on the
    /// field turn nothing.
    /// </summary>
    public class SliderGesture : IGesture
    {
        public void OnFingerDown(LeanFinger finger) { }
        public void OnFingerSet(LeanFinger finger) { }
        public void OnFingerUp(LeanFinger finger) { }
        public void OnFingerSwipe(LeanFinger finger) { }
    }
}
