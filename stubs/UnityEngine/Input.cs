// Stand-in for the Unity engine's Input (UnityEngine): it holds what the player's commands set (mouse, one key); no touches.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Menu = 319,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static bool s_MouseDown, s_MousePressed;
        private static Vector3 s_MousePosition;
        private static KeyCode s_KeyUp;

        public static Vector3 mousePosition => s_MousePosition;
        public static int touchCount => 0;

        public static Touch GetTouch(int index)
        {
            throw new System.ArgumentException("Index out of bounds.");
        }

        public static bool GetMouseButton(int button)
        {
            // Only the left button (0) is tracked; Unity also reports other buttons.
            return button == 0 && s_MouseDown;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_MousePressed;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return key != KeyCode.None && key == s_KeyUp;
        }

        // The player's setters: a press is seen by the next frame only.
        public static void SetMouse(bool down, Vector3 screenPos)
        {
            s_MousePressed |= down && !s_MouseDown;
            s_MouseDown = down;
            s_MousePosition = screenPos;
        }

        public static void PressKey(KeyCode key)
        {
            s_KeyUp = key;
        }

        internal static void EndFrame()
        {
            s_MousePressed = false;
            s_KeyUp = KeyCode.None;
        }

        internal static void Clear()
        {
            EndFrame();
            s_MouseDown = false;
            s_MousePosition = Vector3.zero;
        }
    }
}
