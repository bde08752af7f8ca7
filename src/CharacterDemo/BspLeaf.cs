/*
 * Leaf record: cluster and area ids, Min and Max bounds, and first-plus-count fields for leaf
 * faces and leaf brushes.
 */
using BulletSharp.Math;
using System.Diagnostics.CodeAnalysis;

namespace CharacterDemo
{
    public struct BspLeaf
    {
        public int Cluster;
        public int Area;
        public Vector3 Min;
        public Vector3 Max;
        public int FirstLeafFace;
        public int NumLeafFaces;
        public int FirstLeafBrush;
        public int NumLeafBrushes;
    }
}
