/*
 * Each ID packs four ASCII characters into an int with the first character in the lowest byte, so
 * a little-endian read of the value gives the characters in order.
 */
using System;

namespace BulletSharp
{
    public enum DnaID
    {
        Array = 'A' + 'R' * 256 + 'A' * 65536 + 'Y' * 16777216,
        BoxShape = 'B' + 'O' * 256 + 'X' * 65536 + 'S' * 16777216,
        CollisionObject = 'C' + 'O' * 256 + 'B' * 65536 + 'J' * 16777216,
        Constraint = 'C' + 'O' * 256 + 'N' * 65536 + 'S' * 16777216,
        /// <summary>
        /// For example, 68 + 78*256 + 65*65536 + 49*16777216 = 826363460; every top character is
        /// below 128, so no value overflows to negative.
        /// </summary>
        Dna = 'D' + 'N' * 256 + 'A' * 65536 + '1' * 16777216,
        DynamicsWorld = 'D' + 'W' * 256 + 'L' * 65536 + 'D' * 16777216,
        MultiBody = 'M' + 'B' * 256 + 'D' * 65536 + 'Y' * 16777216,
        QuantizedBvh = 'Q' + 'B' * 256 + 'V' * 65536 + 'H' * 16777216,
        RigidBody = 'R' + 'B' * 256 + 'D' * 65536 + 'Y' * 16777216,
        SBMaterial = 'S' + 'B' * 256 + 'M' * 65536 + 'T' * 16777216,
        SBNode = 'S' + 'B' * 256 + 'N' * 65536 + 'D' * 16777216,
        Sdna = 'S' + 'D' * 256 + 'N' * 65536 + 'A' * 16777216,
        Shape = 'S' + 'H' * 256 + 'A' * 65536 + 'P' * 16777216,
        SoftBody = 'S' + 'B' * 256 + 'D' * 65536 + 'Y' * 16777216,
        TriangleInfoMap = 'T' + 'M' * 256 + 'A' * 65536 + 'P' * 16777216,
    }
}
