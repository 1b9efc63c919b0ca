/*
 * Provides scopes for use in using blocks that change IMGUI state and restore the previous value
 * on Dispose. One disables the GUI when a condition holds. The other swaps the cursor colour of
 * the current skin.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGUsingRuntime
    {

        public static IDisposable DisableGUI(bool condition)
        {
            return new BGDisabledGUI(condition);
        }

        public static IDisposable CursorColor(Color color)
        {
            return new BGCursorColor(color);
        }

        private struct BGDisabledGUI : IDisposable
        {
            private readonly bool oldEnabled;
            private readonly bool condition;

            internal BGDisabledGUI(bool condition)
            {
                this.condition = condition;
                // Only a true condition saves and changes GUI.enabled; with false, Dispose does
                // nothing, so an outer disabled state is left alone.
                if (condition)
                {
                    oldEnabled = GUI.enabled;
                    GUI.enabled = false;
                }
                else
                {
                    oldEnabled = true;
                }
            }
            public void Dispose()
            {
                if (!condition) return;

                GUI.enabled = oldEnabled;
            }
        }

        private struct BGCursorColor : IDisposable
        {
            private readonly Color color;

            internal BGCursorColor(Color color)
            {
                // The skin's current colour is saved in the field so Dispose can restore it.
                this.color = GUI.skin.settings.cursorColor;
                GUI.skin.settings.cursorColor = color;
            }
            public void Dispose()
            {
                GUI.skin.settings.cursorColor = color;
            }
        }
    }
}
