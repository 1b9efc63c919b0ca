/*
 * Shows a one-button info message as a 300 by 140 popup that the runtime editor places near the
 * last pointer position. Styles come from the editor's GUI customization when both an editor
 * instance and a customization exist, and from the default skin otherwise.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public static class BGRuntimeDialog
    {
        public static void Info(string message)
        {
            BGRuntimeDatabaseEditor.Popup(300, 140, "Info", delegate
            {
                var popupStyle = GUI.skin.textArea;
                var buttonStyle = GUI.skin.button;

                if (BGRuntimeDatabaseEditor.I != null && BGRuntimeDatabaseEditor.I.GUICustomization != null)
                {
                    popupStyle = BGRuntimeDatabaseEditor.I.GUICustomization.GetPopupStyle(popupStyle);
                    buttonStyle = BGRuntimeDatabaseEditor.I.GUICustomization.GetPopupStyle(buttonStyle);
                }
				
                GUILayout.TextArea(message, popupStyle, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true));
                // Returning true when Ok is clicked closes the popup; a click outside the popup
                // closes it too.
                return GUILayout.Button("Ok", buttonStyle);
            });
        }
    }
}
