// Stand-in for the engine's UnityEngine.EventSystems: the pointer event data and the handler
// interfaces that the game's UI classes implement. The host plays the event system's part and
// calls the interfaces directly with a PointerEventData.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    // One finger's event: where it is, how far it moved since the last event, the object under
    // it and the camera of the canvas it was pressed on (null for a screen-space overlay).
    public class PointerEventData
    {
        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }

        public GameObject pointerEnter { get; set; }

        public Camera pressEventCamera { get; set; }
    }
}
