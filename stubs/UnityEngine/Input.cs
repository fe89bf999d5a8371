// Stand-in for UnityEngine's Input: mouse, keys and scroll wheel as the host sets them; Down/Up and the wheel last
// one frame; the "Horizontal" and "Vertical" axes follow the held keys as Unity's default input settings map them.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static Vector3 s_MousePosition;
        private static readonly bool[] s_Buttons = new bool[3];
        private static readonly bool[] s_ButtonsDown = new bool[3];
        private static readonly bool[] s_ButtonsUp = new bool[3];
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static float s_ScrollWheel;

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < 3 && s_Buttons[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < 3 && s_ButtonsDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button >= 0 && button < 3 && s_ButtonsUp[button];
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        /// <summary>"Horizontal" (left/right arrow, A/D) and "Vertical" (down/up arrow, S/W) from -1 to 1, and
        /// "Mouse ScrollWheel"; 0 for any other name.</summary>
        public static float GetAxis(string axisName)
        {
            // Unity smooths keyboard axes toward their target over several frames and throws an
            // ArgumentException for an axis name that is not set up; here Horizontal and Vertical
            // jump straight to the held-key value of -1, 0 or 1, with no ramp.
            switch (axisName)
            {
                case "Horizontal":
                    return Held(KeyCode.RightArrow, KeyCode.D) - Held(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return Held(KeyCode.UpArrow, KeyCode.W) - Held(KeyCode.DownArrow, KeyCode.S);
                case "Mouse ScrollWheel":
                    return s_ScrollWheel;
                default:
                    return 0f;
            }
        }

        private static float Held(KeyCode key, KeyCode alternative)
        {
            return GetKey(key) || GetKey(alternative) ? 1f : 0f;
        }

        #region Host setters

        public static void SetMousePosition(Vector3 position)
        {
            s_MousePosition = new Vector3(position.x, position.y, 0f);
        }

        public static void SetMouseButton(int button, bool down)
        {
            if (s_Buttons[button] == down)
            {
                return;
            }
            s_Buttons[button] = down;
            if (down)
            {
                s_ButtonsDown[button] = true;
            }
            else
            {
                s_ButtonsUp[button] = true;
            }
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && s_Keys.Add(key))
            {
                s_KeysDown.Add(key);
            }
            else if (!down)
            {
                s_Keys.Remove(key);
            }
        }

        public static void SetScrollWheel(float amount)
        {
            s_ScrollWheel = amount;
        }

        #endregion

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                s_ButtonsDown[i] = false;
                s_ButtonsUp[i] = false;
            }
            s_KeysDown.Clear();
            s_ScrollWheel = 0f;
        }
    }
}
