// Stand-in for UnityEngine.Input and TouchScreenKeyboard. A key pressed through Engine.PressKey is down
// (and up) during the next frame only; the device back key is KeyCode.Escape. A keyboard opened by the
// game stays open until Engine.TypeOnKeyboard answers it.
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Menu = 319
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> current = new HashSet<KeyCode>();

        public static bool GetKeyUp(KeyCode key) { return current.Contains(key); }
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0
    }

    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard open;

        public string text { get; set; }
        public bool active { get; set; }
        public bool done { get; internal set; }
        public bool wasCanceled { get; internal set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            open = new TouchScreenKeyboard { text = text, active = true };
            Debug.Log("[Keyboard] open: " + textPlaceholder);
            return open;
        }
    }
}
