// A stand-in for the Unity engine, written for running this project's scripts off Unity: the event-system types the UI uses (no input is routed).
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
