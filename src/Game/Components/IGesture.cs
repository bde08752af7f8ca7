/*
 * Finger event handlers for down, set, up and swipe; each is given the finger.
 */
using Lean;

namespace Game.Components {
	public interface IGesture {
		void OnFingerDown(LeanFinger finger);
		void OnFingerSet(LeanFinger finger);
		void OnFingerUp(LeanFinger finger);
		void OnFingerSwipe(LeanFinger finger);
	}
}
