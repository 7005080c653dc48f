// A stand-in for the Unity engine: the keyboard of the input system.
namespace UnityEngine.InputSystem
{
    public class KeyControl
    {
        internal int pressedFrame = -1;

        public bool wasPressedThisFrame => pressedFrame == Time.frameCount;
    }

    public class Keyboard
    {
        public static Keyboard current { get; internal set; }

        public KeyControl escapeKey = new KeyControl();
    }
}

namespace UnityEngine.InputSystem.LowLevel
{
    public static class InputState
    {
        // The key reads as pressed for the one frame that comes next.
        public static void Press(InputSystem.KeyControl key)
        {
            key.pressedFrame = Time.frameCount + 1;
        }
    }
}
