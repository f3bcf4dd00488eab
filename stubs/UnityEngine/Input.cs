// Stand-in for the Unity engine's Input: no device is read; the host and the tests set the state
// (keys, mouse, touches, tilt) before a frame, and the scripts read it as they would from the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Space, B, F, H, Z }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static bool s_Mouse, s_MouseBefore;
        static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; set; }
        public static bool multiTouchEnabled { get; set; }
        public static Touch[] touches => (Touch[])s_Touches.Clone();
        public static int touchCount => s_Touches.Length;
        public static Touch GetTouch(int index) => s_Touches[index];

        /// <summary>Host entry: the key is pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) => s_KeysDown.Add(key);
        /// <summary>Host entry: where the mouse is and whether its left button is held, from the next frame on.</summary>
        public static void SetMouse(Vector3 position, bool held) { mousePosition = position; s_Mouse = held; }
        /// <summary>Host entry: the touches of the next frame; they stay until set again.</summary>
        public static void SetTouches(params Touch[] touches) => s_Touches = touches;

        public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && s_Mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Mouse && !s_MouseBefore;
        public static bool GetMouseButtonUp(int button) => button == 0 && !s_Mouse && s_MouseBefore;

        /// <summary>The engine's default buttons: Fire1 is the left mouse button, Jump the space key.</summary>
        public static bool GetButton(string name) => name == "Fire1" ? GetMouseButton(0) : name == "Jump" && GetKeyDown(KeyCode.Space);
        public static bool GetButtonDown(string name) => name == "Fire1" ? GetMouseButtonDown(0) : name == "Jump" && GetKeyDown(KeyCode.Space);

        internal static void EndFrame()
        {
            s_KeysDown.Clear();
            s_MouseBefore = s_Mouse;
        }

        internal static void Reset()
        {
            s_KeysDown.Clear();
            s_Mouse = s_MouseBefore = false;
            s_Touches = new Touch[0];
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }
    }
}
