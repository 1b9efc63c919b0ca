/*
 * Edits single-value enum fields: clicking the cell button opens a popup that lists each value of
 * the field's enum type as a button. Pressing one writes that value to the entity and sets the
 * exit flag that the popup callback returns.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public abstract class BGRuntimeFieldManagerEnumA<T> : BGRuntimeFieldManagerWithButton<T> where T : BGField
    {
        protected override void OnClick(T field, int entityIndex, BGFieldCellContext context)
        {
            // Shared by both lambdas, so a choice made in the list reaches the popup callback's
            // return value.
            bool exit = false;
            var values = Enum.GetValues(((BGFieldEnumI) field).EnumType);

            var scrollPane = new BGRuntimeScrollView(() =>
            {
                var style = context.DefaultPopupButtonStyle;
                foreach (var value in values)
                {
                    if (!GUILayout.Button(value.ToString(), style)) continue; //else set
                    field.SetValue(entityIndex, value);
                    exit = true;
                }
            }, false, false);


            BGRuntimeDatabaseEditor.Popup(400, 400, "Set value", () =>
            {
                scrollPane.Gui();
                return exit;
            });
        }
    }
}
