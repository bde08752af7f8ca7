/*
 * Soft body aerodynamic model codes 0 to 6: the vertex variants first, then the face variants.
 */
namespace BulletSharp.SoftBody
{
    public enum AeroModel
    {
        VertexPoint = 0,
        VertexTwoSided,
        VertexTwoSidedLiftDrag,
        VertexOneSided,
        FaceTwoSided,
        FaceTwoSidedLiftDrag,
        FaceOneSided
    }
}
