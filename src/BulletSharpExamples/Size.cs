/*
 * Mutable pair of integer width and height values.
 */
namespace BulletSharpExamples
{
    public struct Size
    {
        public int Width;
        public int Height;
    }
}
