/*
 * Mutable pair of integer X and Y coordinates.
 */
namespace BulletSharpExamples
{
    public struct Point
    {
        public int X;
        public int Y;
    }
}
