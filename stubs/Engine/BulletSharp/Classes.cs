// Stands in for the BulletSharp classes that src/BulletSharp lacks (declarations only; the game starts no physics world).
using BulletSharp.Math;

namespace BulletSharp
{
    public enum DebugDrawModes { }

    public class CollisionObject
    {
        public int UserIndex { get; set; }
    }

    public class RigidBody : CollisionObject
    {
        public Vector3 AngularVelocity { get; set; }
    }

    public class CollisionObjectWrapper { }

    public class ManifoldPoint { }

    public class BroadphasePair { }

    public class DispatcherInfo { }

    public class CollisionDispatcher { }

    public class DbvtBroadphase { }

    public class DefaultCollisionConfiguration { }

    public class SequentialImpulseConstraintSolver { }

    public class CollisionWorld { }

    public class DiscreteDynamicsWorld : CollisionWorld { }

    public class VehicleRaycasterResult { }
}
