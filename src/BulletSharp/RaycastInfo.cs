/*
 * Mutable struct of wheel ray results: contact normal and point, ground object, hard point,
 * contact state, suspension length, and axle and direction vectors.
 */
using BulletSharp.Math;

namespace BulletSharp
{
    public struct RaycastInfo
    {
        public Vector3 ContactNormalWS;
        public Vector3 ContactPointWS;
        public object GroundObject;
        public Vector3 HardPointWS;
        public bool IsInContact;
        public float SuspensionLength;
        public Vector3 WheelAxleWS;
        public Vector3 WheelDirectionWS;
    }
}
