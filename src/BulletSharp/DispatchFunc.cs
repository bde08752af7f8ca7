/*
 * Dispatch mode selector: discrete is 1 and continuous is 2.
 */
namespace BulletSharp
{
    public enum DispatchFunc
    {
        Discrete = 1,
        Continuous = 2
    }
}
