/*
 * Mouse button codes: none 0, right 1, left 2 and middle 3.
 */
namespace BulletSharpExamples
{
    public enum MouseButtons
    {
        None = 0,
        Right = 1,
        Left = 2,
        Middle = 3
    }
}
