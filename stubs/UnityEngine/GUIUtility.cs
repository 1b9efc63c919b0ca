// Stand-in for the engine (Unity is the host and is not rebuilt here): GUIUtility.
using System;

namespace UnityEngine
{
    /// <summary>Thrown by GUIUtility.ExitGUI to end the current GUI pass; the dispatch swallows it.</summary>
    public sealed class ExitGUIException : Exception { }

    public class GUIUtility
    {
        public static int hotControl { get; set; }

        private static int keyboard;

        /// <summary>The text control that takes typed characters; giving it focus selects its text.</summary>
        public static int keyboardControl
        {
            get => keyboard;
            set
            {
                if (keyboard != value) GUILayoutEngine.SelectAll = true;
                keyboard = value;
            }
        }

        public static void ExitGUI() => throw new ExitGUIException();

        /// <summary>Every surface draws in screen coordinates here.</summary>
        public static Vector2 GUIToScreenPoint(Vector2 guiPoint) => guiPoint;
    }
}
