// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces and their event data.
namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}
