// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase: no keyboard, mouse or touch here, so nothing is pressed.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        A = 97, B = 98, C = 99, E = 101, H = 104, I = 105, K = 107, O = 111, P = 112, Q = 113,
        R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        LeftControl = 306, LeftAlt = 308,
        Mouse0 = 323
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Keys read as up, the mouse as zero and touches as empty, unlike Unity, which reads the
    /// devices.
    /// </summary>
    public static class Input
    {
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static Touch[] touches { get { return new Touch[0]; } }
    }
}
