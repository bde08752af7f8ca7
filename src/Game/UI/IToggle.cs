/*
 * Contract for toggles raising OnToggle with a bool; only the implementing class can raise it.
 */
using Utils.Delegates.Shared;

namespace Game.UI
{
    public interface IToggle
    {
        event BoolDelegate OnToggle;
    }
}
