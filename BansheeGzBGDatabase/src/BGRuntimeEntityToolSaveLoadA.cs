/*
 * Shared base for the Save and Load tools: draws a popup with a path field and a button that runs
 * the tool's action.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public abstract class BGRuntimeEntityToolSaveLoadA : BGRuntimeEntityTool
    {
        /// <summary>
        /// Static, so a path typed in the Save popup is the one the Load popup starts with, and the
        /// reverse.
        /// </summary>
        public static string Path;

        protected void FilePopup(string buttonName, Action onClick, Action additional = null)
        {

            BGRuntimeDatabaseEditor.Popup(400, 80, buttonName + " database", () =>
            {
                BGRuntimeUtility.Horizontal(() =>
                {

                    var labelStyle = BGRuntimeUtility.PopupLabelStyle;
                    // The label width is measured from its own text, so the text field takes the
                    // rest of the row.
                    GUILayout.Label("Path", labelStyle, GUILayout.Width(labelStyle.CalcSize(new GUIContent("Path")).x));
                    // TextField returns the edited text, so assigning it back is what keeps the
                    // user's typing.
                    Path = GUILayout.TextField(Path, BGRuntimeUtility.PopupTextStyle);

                });

                BGRuntimeUtility.Horizontal(() =>
                {

                    // Tool-specific controls, such as a file browser button, are drawn before the
                    // main button.
                    if (additional != null) additional();

                    if (GUILayout.Button(buttonName, BGRuntimeUtility.PopupButtonStyle)) onClick();

                });


                return false;
            });

        }
    }
}
