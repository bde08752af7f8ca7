/*
 * A plane stored as a normal vector plus a distance.
 */
using BulletSharp.Math;

namespace CharacterDemo
{
    public struct BspPlane
    {
        public Vector3 Normal;
        public float Distance;
    }
}
