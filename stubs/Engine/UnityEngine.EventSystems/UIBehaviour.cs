// Stands in for UnityEngine.EventSystems.UIBehaviour: the overridable messages of UI components; enabled ones are known to the device.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }

        protected virtual void OnEnable()
        {
            Device.Register(this);
        }

        protected virtual void OnDestroy() { }
    }
}
