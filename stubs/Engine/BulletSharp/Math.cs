// Stands in for BulletSharp's math types (BulletSharp.Math.Vector3, Matrix) that src/BulletSharp lacks.
namespace BulletSharp.Math
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 operator -(Vector3 value)
        {
            return new Vector3(-value.X, -value.Y, -value.Z);
        }
    }

    public struct Matrix { }
}
