/*
 * Edits a KeyCode field through a scrollable popup that lists one button per KeyCode value.
 * OnClick hands the entity's current value and a setter to Popup, which builds the scroll view
 * once and renders it inside the popup on each pass. Clicking a button writes that value through
 * the setter and sets the captured exit flag, which the popup delegate returns.
 */
using System;
using System.Linq;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGRuntimeFieldManager.BGFieldManagerAttribute(FieldType = typeof(BGFieldKeyCode))]
    public class BGRuntimeFieldManagerKeyCode : BGRuntimeFieldManagerWithButton<BGFieldKeyCode>
    {
        protected override void OnClick(BGFieldKeyCode field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], f =>
            {
                field[entityIndex] = f;
            }, context);
        }

        public static void Popup(KeyCode val, Action<KeyCode> setter, BGFieldCellContext context)
        {
            var exit = false;

            // A lazy sequence, enumerated again on every GUI pass of the scroll view.
            var values = Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>();
            var scrollPane = new BGRuntimeScrollView(() =>
            {
                foreach (var value in values)
                {
                    if (!GUILayout.Button(value.ToString(), context.DefaultPopupButtonStyle)) continue;

                    //if pressed, set new value and set exit
                    setter(value);
                    exit = true;
                }
            }, false, false);
            BGRuntimeDatabaseEditor.Popup(200, 400, "Set value", () =>
                {
                    //show ScrollPane
                    scrollPane.Gui();
                    return exit;
                }
            );
        }
    }
}
