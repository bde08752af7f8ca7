// Stands in for BulletUnity's Unity-to-Bullet conversion extension (BulletUnity.BSExtensionMethods.ToBullet).
namespace BulletUnity
{
    public static class BSExtensionMethods
    {
        public static BulletSharp.Math.Vector3 ToBullet(this UnityEngine.Vector3 v)
        {
            return new BulletSharp.Math.Vector3(v.x, v.y, v.z);
        }
    }
}
