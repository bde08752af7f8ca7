using BulletSharp.Math;

namespace BulletSharp
{
    /// <summary>
    /// The dynamics world drives an implementation by calling UpdateAction on each step and
    /// DebugDraw when drawing debug output. The drawer's methods take vectors and matrices by ref.
    /// Because of this, the drawer can write into the caller's values, so callers should not count
    /// on their vectors staying unchanged across a draw call. The overloads that omit stepDegrees
    /// or toColor leave that choice to the implementation. In the arc and sphere-patch overloads,
    /// stepDegrees is the only angle whose name states its unit. In the capsule, cylinder and cone
    /// calls, upAxis is passed as an int axis index. DebugMode tells callers which kinds of debug
    /// output to request.
    /// </summary>
    public interface IAction
    {
        /// <summary>
        /// The drawer is supplied by the caller, and an action draws only through it. Every
        /// IDebugDraw method returns void, so a drawer reports problems through ReportErrorWarning
        /// rather than through return values.
        /// </summary>
        void DebugDraw(IDebugDraw debugDrawer);

        /// <summary>
        /// Perform all action, such as apply/caluculate force, apply/caluculate constraint, etc...
        /// The idea is that updateAction will be called by the dynamics world,
        /// IAction can then add world contraints, or add forces to rigidBodies.
        /// </summary>
        /// <remarks>
        /// Don't apply constraint on a rigidBody directly, use an 'action' instead.
        /// This is because rigid bodies may apply sleeping.
        /// Sleeping rigidbodies are not updated using 'forces', so artifacts ('(auto) deactivation') may occur.
        /// </remarks>
        /// <param name="collisionWorld">The collision world</param>
        /// <param name="deltaTimeStep">The delta time step.</param>
        void UpdateAction(CollisionWorld collisionWorld, float deltaTimeStep);
    }

    /// <summary>
    /// Debug draw class for Bullet.
    /// </summary>
    public interface IDebugDraw
    {
        /// <summary>
        /// Draws a line.
        /// </summary>
        /// <param name="from">The from.</param>
        /// <param name="to">To.</param>
        /// <param name="fromColor">Color of from.</param>
        void DrawLine(ref Vector3 from, ref Vector3 to, ref Vector3 fromColor);

        /// <summary>
        /// Draws a line.
        /// </summary>
        /// <param name="from">The from.</param>
        /// <param name="to">To.</param>
        /// <param name="fromColor">Color of from.</param>
        /// <param name="toColor">Color of to.</param>
        void DrawLine(ref Vector3 from, ref Vector3 to, ref Vector3 fromColor, ref Vector3 toColor);

        /// <summary>
        /// Draws a box with the specified bounding box.
        /// </summary>
        /// <param name="bbMin">Minimum.</param>
        /// <param name="bbMax">Max.</param>
        /// <param name="color">The color.</param>
        void DrawBox(ref Vector3 bbMin, ref Vector3 bbMax, ref Vector3 color);

        /// <summary>
        /// Draws a box with the specified bounding box.
        /// </summary>
        /// <param name="bbMin">Minimum.</param>
        /// <param name="bbMax">Max.</param>
        /// <param name="trans">The transformation.</param>
        /// <param name="color">The color.</param>
        void DrawBox(ref Vector3 bbMin, ref Vector3 bbMax, ref Matrix trans, ref Vector3 color);

        /// <summary>
        /// Draws a sphere.
        /// </summary>
        /// <param name="p">The center.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="color">The color.</param>
        void DrawSphere(ref Vector3 p, float radius, ref Vector3 color);

        /// <summary>
        /// Draws a sphere.
        /// </summary>
        /// <param name="radius">The radius.</param>
        /// <param name="transform">The transformation.</param>
        /// <param name="color">The color.</param>
        void DrawSphere(float radius, ref Matrix transform, ref Vector3 color);

        /// <summary>
        /// Draws a triangle.
        /// </summary>
        /// <param name="v0">Vertex 0.</param>
        /// <param name="v1">Vertex 1.</param>
        /// <param name="v2">Vertex 2.</param>
        /// <param name="n0">Normal 0.</param>
        /// <param name="n1">Normal 1.</param>
        /// <param name="n2">Normal 2.</param>
        /// <param name="color">The color.</param>
        /// <param name="alpha">The alpha.</param>
        void DrawTriangle(ref Vector3 v0, ref Vector3 v1, ref Vector3 v2, ref Vector3 n0, 
			ref Vector3 n1, ref Vector3 n2, ref Vector3 color, float alpha);

        /// <summary>
        /// Draws a triangle.
        /// </summary>
        /// <param name="v0">Vertex 0.</param>
        /// <param name="v1">Vertex 1.</param>
        /// <param name="v2">Vertex 2.</param>
        /// <param name="color">The color.</param>
        /// <param name="alpha">The alpha.</param>
        void DrawTriangle(ref Vector3 v0, ref Vector3 v1, ref Vector3 v2, ref Vector3 color, float alpha);

        /// <summary>
        /// Draws the contact point.
        /// </summary>
        /// <param name="pointOnB">The point on B.</param>
        /// <param name="normalOnB">The normal on B.</param>
        /// <param name="distance">The distance.</param>
        /// <param name="lifeTime">Life time.</param>
        /// <param name="color">The color.</param>
        void DrawContactPoint(ref Vector3 pointOnB, ref Vector3 normalOnB, float distance, int lifeTime, ref Vector3 color);

        /// <summary>
        /// Reports the error warning.
        /// </summary>
        /// <param name="warningString">Messages.</param>
        void ReportErrorWarning(string warningString);

        /// <summary>
        /// Draws the 3d text.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="textString">The text.</param>
        void Draw3dText(ref Vector3 location, string textString);

        /// <summary>
        /// Gets or sets current debug draw mode.
        /// </summary>
        DebugDrawModes DebugMode { get; set; }

        /// <summary>
        /// Draws the aabb.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="color">The color.</param>
        void DrawAabb(ref Vector3 from, ref Vector3 to, ref Vector3 color);

        /// <summary>
        /// Draws a transform.
        /// </summary>
        /// <param name="transform">The transform.</param>
        /// <param name="orthoLen">Length of ortho.</param>
        void DrawTransform(ref Matrix transform, float orthoLen);

        /// <summary>
        /// Draws an arc.
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="normal">The normal.</param>
        /// <param name="axis">The axis.</param>
        /// <param name="radiusA">The radius A.</param>
        /// <param name="radiusB">The radius B.</param>
        /// <param name="minAngle">The minimum angle.</param>
        /// <param name="maxAngle">The maximum angle.</param>
        /// <param name="color">The color.</param>
        /// <param name="drawSect">If set to <c>true</c> [draw sect].</param>
        void DrawArc(ref Vector3 center, ref Vector3 normal, ref Vector3 axis, float radiusA, float radiusB, float minAngle,
            float maxAngle, ref Vector3 color, bool drawSect);

        /// <summary>
        /// Draws an arc.
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="normal">The normal.</param>
        /// <param name="axis">The axis.</param>
        /// <param name="radiusA">The radius A.</param>
        /// <param name="radiusB">The radius B.</param>
        /// <param name="minAngle">The minimum angle.</param>
        /// <param name="maxAngle">The maximum angle.</param>
        /// <param name="color">The color.</param>
        /// <param name="drawSect">If set to <c>true</c> [draw sect].</param>
        /// <param name="stepDegrees">The step degrees.</param>
        void DrawArc(ref Vector3 center, ref Vector3 normal, ref Vector3 axis, float radiusA, float radiusB, float minAngle,
            float maxAngle, ref Vector3 color, bool drawSect, float stepDegrees);

        /// <summary>
        /// Draws a spherePatch.
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="up">The up.</param>
        /// <param name="axis">The axis.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="minTh">The minimum th.</param>
        /// <param name="maxTh">The maximum th.</param>
        /// <param name="minPs">The minimum ps.</param>
        /// <param name="maxPs">The maximum ps.</param>
        /// <param name="color">The color.</param>
        void DrawSpherePatch(ref Vector3 center, ref Vector3 up, ref Vector3 axis, float radius, float minTh, float maxTh,
            float minPs, float maxPs, ref Vector3 color);

        /// <summary>
        /// Draws a spherePatch.
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="up">The up.</param>
        /// <param name="axis">The axis.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="minTh">The minimum th.</param>
        /// <param name="maxTh">The maximum th.</param>
        /// <param name="minPs">The minimum ps.</param>
        /// <param name="maxPs">The maximum ps.</param>
        /// <param name="color">The color.</param>
        /// <param name="stepDegrees">The step degrees.</param>
        void DrawSpherePatch(ref Vector3 center, ref Vector3 up, ref Vector3 axis, float radius, float minTh, float maxTh,
            float minPs, float maxPs, ref Vector3 color, float stepDegrees);

        /// <summary>
        /// Draws a capsule.
        /// </summary>
        /// <param name="radius">The radius.</param>
        /// <param name="halfHeight">Height of the half.</param>
        /// <param name="upAxis">Up axis.</param>
        /// <param name="transform">The transformation.</param>
        /// <param name="color">The color.</param>
        void DrawCapsule(float radius, float halfHeight, int upAxis, ref Matrix transform, ref Vector3 color);

        /// <summary>
        /// Draws a cylinder.
        /// </summary>
        /// <param name="radius">The radius.</param>
        /// <param name="halfHeight">Height of the half.</param>
        /// <param name="upAxis">Up axis.</param>
        /// <param name="transform">The transformation.</param>
        /// <param name="color">The color.</param>
        void DrawCylinder(float radius, float halfHeight, int upAxis, ref Matrix transform, ref Vector3 color);

        /// <summary>
        /// Draws a cone.
        /// </summary>
        /// <param name="radius">The radius.</param>
        /// <param name="height">The height.</param>
        /// <param name="upAxis">Up axis.</param>
        /// <param name="transform">The transformation.</param>
        /// <param name="color">The color.</param>
        void DrawCone(float radius, float height, int upAxis, ref Matrix transform, ref Vector3 color);

        /// <summary>
        /// Draws a plane.
        /// </summary>
        /// <param name="planeNormal">The plane normal.</param>
        /// <param name="planeConst">The plane constant.</param>
        /// <param name="transform">The transformation.</param>
        /// <param name="color">The color.</param>
        void DrawPlane(ref Vector3 planeNormal, float planeConst, ref Matrix transform, ref Vector3 color);
    }
}
