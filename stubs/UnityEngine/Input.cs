// Stands in for the Unity engine's input, time and application: keys come from the host one frame at
// a time, and which key each button and axis means is the host's input setting.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>();
        static HashSet<string> before = new HashSet<string>();

        /// <summary>
        /// Input setting: the key of each button.
        /// </summary>
        public static Dictionary<string, string> buttons = new Dictionary<string, string>();

        /// <summary>
        /// Input setting: the keys of each axis, the one for -1 and the one for 1.
        /// </summary>
        public static Dictionary<string, (string negative, string positive)> axes = new Dictionary<string, (string, string)>();

        /// <summary>
        /// The one-character keys pressed down this frame.
        /// </summary>
        public static string inputString { get; private set; } = "";

        internal static void Hold(string[] keys)
        {
            before = held;
            held = new HashSet<string>(keys);
            inputString = string.Concat(keys.Where(k => k.Length == 1 && !before.Contains(k)));
        }

        public static bool GetButtonDown(string buttonName)
        {
            return held.Contains(buttons[buttonName]) && !before.Contains(buttons[buttonName]);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return !held.Contains(buttons[buttonName]) && before.Contains(buttons[buttonName]);
        }

        public static float GetAxis(string axisName)
        {
            var (negative, positive) = axes[axisName];
            return (held.Contains(positive) ? 1 : 0) - (held.Contains(negative) ? 1 : 0);
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit; the host ends its frame loop on it.
        /// </summary>
        public static bool quitting;

        public static void Quit()
        {
            quitting = true;
        }
    }
}
