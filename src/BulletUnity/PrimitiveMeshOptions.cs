/*
 * Mesh choices numbered 0 to 7, where 0 means the user supplies the mesh.
 */
using System;
using System.ComponentModel;

namespace BulletUnity
{
    [Flags]
    public enum PrimitiveMeshOptions
    {
        [Description("User needs to provide a mesh in MeshFilter")]
        UserDefinedMesh = 0,
        Box,
        Sphere,
        Cylinder,
        Cone,
        Pyramid,
        Bunny,
        Plane
    }
}
