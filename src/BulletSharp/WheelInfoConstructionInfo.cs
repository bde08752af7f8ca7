/*
 * Mutable struct of wheel setup values: front-wheel flag, connection point, axle and direction
 * vectors, radius, friction slip, suspension limits and stiffness, and compression and relaxation
 * damping.
 */
using BulletSharp.Math;

namespace BulletSharp
{
    public struct WheelInfoConstructionInfo
    {
        public bool IsFrontWheel;
        public Vector3 ChassisConnectionCS;
        public float FrictionSlip;
        public float MaxSuspensionForce;
        public float MaxSuspensionTravelCm;
        public float SuspensionRestLength;
        public float SuspensionStiffness;
        public Vector3 WheelAxleCS;
        public Vector3 WheelDirectionCS;
        public float WheelRadius;
        public float WheelsDampingCompression;
        public float WheelsDampingRelaxation;
    }
}
