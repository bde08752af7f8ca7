/*
 * Contract for UI buttons exposing a click event; only the implementing class can raise it.
 */
using Utils.Delegates.Shared;

namespace Game.UI
{
    public interface IButton
    {
        event VoidDelegate OnClick;
    }
}
