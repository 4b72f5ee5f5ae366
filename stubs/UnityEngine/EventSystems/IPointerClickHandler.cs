// Stand-in for the engine's IPointerClickHandler: a component that reacts when the object it sits on is clicked.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
