/*
 * Casts a vehicle ray between two points and fills the given result object.
 */
using BulletSharp.Math;

namespace BulletSharp
{
    public interface IVehicleRaycaster
    {
        object CastRay(ref Vector3 from, ref Vector3 to, VehicleRaycasterResult result);
    }
}
