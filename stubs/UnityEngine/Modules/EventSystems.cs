// Stand-in for the Unity engine: pointer event data and the drag handler interfaces.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 delta { get; set; }

        public Vector2 position { get; set; }

        public Vector2 pressPosition { get; set; }
    }
}
