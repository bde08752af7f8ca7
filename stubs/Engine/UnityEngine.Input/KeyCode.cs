// Stands in for UnityEngine.KeyCode: the keys src asks for.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }
}
