/*
 * Lets the user pick an enum value for a table cell from a popup. Clicking the cell button lists
 * every value of the field's enum type as a button, and choosing one writes it into the cell.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public abstract class BGRuntimeFieldManagerEnumA : BGRuntimeFieldManagerWithButton
    {
        protected override void OnClick(BGRuntimeTableContext context, BGFieldCellContext.CellPointer cellPointer)
        {
            var exit = false;
            // The values are read once per click, not on every GUI pass of the popup.
            var values = Enum.GetValues(((BGFieldEnumI) cellPointer.Field).EnumType);

            var scrollPane = new BGRuntimeScrollView(() =>
                {
                    var style = context.DefaultPopupButtonStyle;
                    foreach (var value in values)
                        if (GUILayout.Button(value.ToString(), style))
                        {
                            cellPointer.Value = value;
                            // The flag is shared with the popup delegate below, which runs the
                            // scroll view first, so a pick is returned from the same pass it was
                            // made in.
                            exit = true;
                        }
                }, false, false
            );
            
            
            BGRuntimeDatabaseEditor.Popup(400, 400, "Set value",
                delegate
                {
                    scrollPane.Gui();
                    return exit;
                }, null);

        }
        
    }
}
