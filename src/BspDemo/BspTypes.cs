/*
 * Fixed-layout data types for BSP map data: leaves, lump entries, planes, content flags and lump
 * indices.
 */
using System;
using System.Diagnostics;

namespace BspDemo
{
    public struct BspLeaf
    {
        public int Cluster;
        public int Area;
        public BulletSharp.Math.Vector3 Min;
        public BulletSharp.Math.Vector3 Max;
        public int FirstLeafFace;
        public int NumLeafFaces;
        public int FirstLeafBrush;
        public int NumLeafBrushes;
    }

    /// <summary>
    /// Offset and Length give where one lump sits and how long it is; the debugger shows both.
    /// </summary>
    [DebuggerDisplay("Offset: {Offset}, Length: {Length}")]
    public struct BspLump
    {
        public int Offset;
        public int Length;
    }

    public struct BspPlane
    {
        public BulletSharp.Math.Vector3 Normal;
        public float Distance;
    }

    /// <summary>
    /// Each value is a single bit, so several flags combine with bitwise OR.
    /// </summary>
    [Flags]
    public enum ContentFlags
    {
        Solid = 1,
        AreaPortal = 32768,
        MonsterClip = 131072,
        Detail = 134217728
    }

    /// <summary>
    /// The values 0 to 16 each name one lump type, 17 in all.
    /// </summary>
    public enum IBspLumpType
    {
        Entities = 0,
        Shaders = 1,
        Planes = 2,
        Nodes = 3,
        Leaves = 4,
        LeafFaces = 5,
        LeafBrushes = 6,
        Models = 7,
        Brushes = 8,
        BrushSides = 9,
        Vertices = 10,
        MeshIndices = 11,
        Effects = 12,
        Faces = 13,
        Lightmaps = 14,
        LightVols = 15,
        VisData = 16
    }
}
