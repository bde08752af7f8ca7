// Stands in for UnityEngine.EventSystems BaseEventData, PointerEventData and the handler interfaces src implements.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
        /// <summary>
        /// Ignores the event system, which Unity's BaseEventData keeps.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }

        public Vector2 pressPosition { get; set; }
    }
}
