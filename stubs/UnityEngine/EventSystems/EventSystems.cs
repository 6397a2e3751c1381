// Stand-in for the Unity engine's UnityEngine.EventSystems: the pointer event data and handler interfaces. No input is read.
namespace UnityEngine.EventSystems
{
    /// <summary>What the input module tells a handler about a pointer event.</summary>
    public class PointerEventData
    {
        public int clickCount { get; set; }
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}
