// Stands in for UnityEngine.Input: the key and the touches the device gives for the frames it runs.
namespace UnityEngine
{
    public static class Input
    {
        internal static KeyCode? keyDown;

        public static int touchCount { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }
    }
}
