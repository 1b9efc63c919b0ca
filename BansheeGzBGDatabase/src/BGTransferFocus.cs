/*
 * Moves keyboard focus to one named control, once. Start names the next control to be drawn and
 * End focuses it, after which both do nothing. Passing false to the constructor makes the object
 * inert from the start.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGTransferFocus
    {
        private const string FocusWidgetName = "giveMeFocus";

        private bool transferred;

        public BGTransferFocus(bool condition = true)
        {
            transferred = !condition;
        }

        public void Start()
        {
            if (transferred) return;

            FocusControlStart();
        }

        public void End()
        {
            if (transferred) return;

            transferred = true;

            FocusControlEnd();
        }

        private static void FocusControlStart(bool condition = true)
        {
            if (!condition) return;

            // SetNextControlName applies only to the next control drawn, so Start must come
            // directly before that control.
            GUI.SetNextControlName(FocusWidgetName);
        }

        private static void FocusControlEnd(bool condition = true)
        {
            if (!condition) return;

            GUI.FocusControl(FocusWidgetName);
        }
    }
}
