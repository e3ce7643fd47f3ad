// Stand-in for UnityEngine.EventSystems (UIBehaviour, the drag handler interfaces, BaseEventData, PointerEventData,
// EventTrigger): no event system runs here; the host or a test calls a handler with the event data a tap would give.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public int pointerId;
        public Vector2 position;
    }

    public class EventTrigger : MonoBehaviour
    {
    }
}
