// Stand-in for the Unity engine: Input. There is no touch screen or keyboard here: the pointer, the touches and the key
// down are what the host sets (internal, not Unity API), and stay until it sets them again.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        // Not Unity API: what the host sets; Engine.Reset clears it.
        internal static Touch[] touches = new Touch[0];
        internal static KeyCode keyDown;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => key == keyDown;

        internal static void Clear()
        {
            touches = new Touch[0];
            keyDown = KeyCode.None;
            mousePosition = Vector3.zero;
        }
    }
}
