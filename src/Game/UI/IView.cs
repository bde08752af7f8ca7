/*
 * View lifecycle contract; options use params, so a call with no arguments passes an empty array.
 */
namespace Game.UI
{
    public interface IView
    {
        void Load(params object[] options);
        void Open(params object[] options);
        void Show(bool silent = false);
        void Hide();
        void Close();
    }
}
