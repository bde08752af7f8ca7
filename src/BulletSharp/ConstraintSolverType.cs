/*
 * Solver kind codes that use distinct powers of two: 1, 2 and 4.
 */
namespace BulletSharp
{
    public enum ConstraintSolverType
    {
        SequentialImpulse = 1,
        Mlcp = 2,
        Nncg = 4
    }
}
