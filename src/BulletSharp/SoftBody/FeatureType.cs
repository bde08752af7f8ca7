/*
 * Soft body feature kinds: 0 for none, then node, link, face and tetra.
 */
namespace BulletSharp.SoftBody
{
    public enum FeatureType
    {
        None = 0,
        Node,
        Link,
        Face,
        Tetra
    }
}
