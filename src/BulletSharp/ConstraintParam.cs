/*
 * Selects a constraint parameter; values run 1 to 4 because Erp starts at 1.
 */
namespace BulletSharp
{
    public enum ConstraintParam
    {
        Erp = 1,
        StopErp,
        Cfm,
        StopCfm
    }
}
