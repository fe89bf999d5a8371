// Stand-in for UnityEngine's IMGUI Event: the GUI event being handled (mouse events, positions in GUI space
// with y pointing down). The frame loop sets Event.current before it calls OnGUI.
namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseDrag = 3
    }

    public sealed class Event
    {
        public static Event current { get; set; }

        public EventType type { get; set; }

        public Vector2 mousePosition { get; set; }
    }
}
