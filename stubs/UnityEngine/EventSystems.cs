// Stand-in for the Unity engine's event system (UnityEngine.EventSystems): the pointer's data,
// the tap and drag handler interfaces, ExecuteEvents to deliver them, and the raycasters, which
// here only keep whether they are enabled. The host finds what is under the pointer itself.
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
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

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector3 worldPosition;
    }

    public class PointerEventData
    {
        public Vector2 delta;
        /// <summary>
        /// The object the drag's events go to.
        /// </summary>
        public GameObject pointerDrag;
        public RaycastResult pointerCurrentRaycast;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, PointerEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler
        {
            get { return (handler, eventData) => handler.OnPointerClick(eventData); }
        }

        public static EventFunction<IBeginDragHandler> beginDragHandler
        {
            get { return (handler, eventData) => handler.OnBeginDrag(eventData); }
        }

        public static EventFunction<IDragHandler> dragHandler
        {
            get { return (handler, eventData) => handler.OnDrag(eventData); }
        }

        public static EventFunction<IEndDragHandler> endDragHandler
        {
            get { return (handler, eventData) => handler.OnEndDrag(eventData); }
        }

        /// <summary>
        /// Hands the event to each active and enabled handler on the target; true if one took it.
        /// </summary>
        public static bool Execute<T>(GameObject target, PointerEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            T[] handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.enabled).ToArray();
            foreach (T handler in handlers)
            {
                functor(handler, eventData);
            }
            return handlers.Length > 0;
        }
    }

    public class PhysicsRaycaster : MonoBehaviour
    {
    }

    public class Physics2DRaycaster : PhysicsRaycaster
    {
    }
}
