// Stands in for UnityEngine.EventSystems.EventSystem: the current one, its enabled flag (a disabled one lets the device tap nothing) and the selected object.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; internal set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            current = this;
        }

        protected override void OnDestroy()
        {
            if (ReferenceEquals(current, this))
                current = null;
        }
    }
}
