/*
 * Solver preset codes: positions 0, velocities 1 and default 2.
 */
namespace BulletSharp.SoftBody
{
    public enum SolverPresets
    {
        Positions = 0,
        Velocities,
        Default
    }
}
