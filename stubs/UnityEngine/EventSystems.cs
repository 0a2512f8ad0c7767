// Stand-in for Unity's UnityEngine.EventSystems: the EventSystem (current, selection, whether the
// pointer is over UI, a state the host sets), PointerEventData and IPointerDownHandler.
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static int enableCount;
        int enabledAt;
        GameObject selected;
        // set by the host: whether the pointer is over a UI element
        internal static bool pointerOverGameObject;

        public static EventSystem current =>
            Runtime.behaviours.OfType<EventSystem>().Where(e => e.isActiveAndEnabled).OrderBy(e => e.enabledAt).LastOrDefault();

        void OnEnable() => enabledAt = ++enableCount;

        public GameObject currentSelectedGameObject => selected;
        public void SetSelectedGameObject(GameObject selected) => this.selected = selected;
        public bool IsPointerOverGameObject() => pointerOverGameObject;
        public bool IsPointerOverGameObject(int pointerId) => pointerOverGameObject;
    }

    public class PointerEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public Vector2 position { get; set; }
        public InputButton button { get; set; }
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
