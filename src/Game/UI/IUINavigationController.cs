/*
 * Navigation contract: Push a UIView, shown unless show is false; Pop takes no argument.
 */
namespace Game.UI
{
    public interface IUINavigationController
    {
        void Push(UIView pushedView, bool show = true);
        void Pop();
    }
}
