namespace BulletSharp.SoftBody
{
    /// <summary>
    /// Members are bit values combined with +, which works only while the bits stay distinct.
    /// </summary>
    public enum DrawFlags
    {
        None = 0,
        Nodex = 1 << 0,
        Links = 1 << 1,
        Faces = 1 << 2,
        Tetras = 1 << 3,
        Normals = 1 << 4,
        Contacts = 1 << 5,
        Anchors = 1 << 6,
        Notes = 1 << 7,
        Clusters = 1 << 8,
        NodeTree = 1 << 9,
        FaceTree = 1 << 10,
        ClusterTree = 1 << 11,
        Joints = 1 << 12,
        /// <summary>
        /// Std is 2+4+8+64+128+4096 = 4302.
        /// </summary>
        Std = Links + Faces + Tetras + Anchors + Notes + Joints,
        /// <summary>
        /// This is 4302-4 = 4298: Std without Faces, keeping its Tetras. The subtraction is valid
        /// only because Std includes Faces.
        /// </summary>
        StdTetra = Std - Faces
    }
}
