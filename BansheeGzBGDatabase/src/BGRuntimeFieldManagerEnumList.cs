/*
 * Edits multi-value enum fields. The cell button shows the chosen values joined by commas, or
 * [None] when the list is null or empty. Clicking it opens a popup with one row per enum value,
 * holding a label and a toggle that shows whether the list contains that value. Flipping a toggle
 * adds or removes the value and stores the list back on the field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGFieldManager(FieldType = typeof(BGFieldEnumList))]
    public class BGRuntimeFieldManagerEnumList : BGRuntimeFieldManagerWithButton<BGFieldEnumList>
    {
        protected override string GetButtonText(BGFieldEnumList fieldTyped, int entityIndex)
        {
            var val = fieldTyped[entityIndex];
            // Example: a list holding A and B shows "A, B".
            if (val == null || val.Count == 0) return "[None]";
            var res = "";
            for (var i = 0; i < val.Count; i++)
            {
                if (i != 0) res += ", ";
                res += val[i];
            }

            return res;
        }

        protected override void OnClick(BGFieldEnumList field, int entityIndex, BGFieldCellContext context)
        {
            var values = Enum.GetValues(field.EnumType);

            var scrollPane = new BGRuntimeScrollView(() =>
            {
                // Read again on every GUI pass, so the toggles follow the field's current value.
                var selectedValues = field[entityIndex];
                foreach (var value in values)
                {
                    BGRuntimeUtility.Horizontal(() =>
                    {
                        var style = context.GetPopupStyle(BGRuntimeStyle.CellLB);
                        var text = value.ToString();
                        var size = style.CalcSize(new GUIContent(text));
                        GUILayout.Label(text, style, GUILayout.Height(size.y), GUILayout.ExpandWidth(true));

                        // Contains compares the boxed enum values with Equals.
                        var toggle = selectedValues != null && selectedValues.Cast<object>().Contains(value);
                        var result = GUILayout.Toggle(toggle, "", context.GetPopupStyle(BGRuntimeStyle.CellToggle), GUILayout.Width(30), GUILayout.Height(size.y));


                        // An unchanged toggle writes nothing to the field.
                        if (toggle == result) return;

                        // Turning a toggle on appends the value, creating the list for an empty
                        // cell; turning it off removes every equal entry, duplicates included.
                        if (result)
                        {
                            if (selectedValues == null) selectedValues = new List<Enum>();
                            selectedValues.Add((Enum) value);
                        }
                        else
                        {
                            // selectedValues is not null here, because the toggle could only have
                            // been on if the list held the value.
                            selectedValues.RemoveAll(v => object.Equals(v, value));
                        }

                        // Stored back after each change, so a newly created list also reaches the
                        // field.
                        field[entityIndex] = selectedValues;
                    });
                }
            }, false, false);


            BGRuntimeDatabaseEditor.Popup(200, 400, "Set value", () =>
            {
                scrollPane.Gui();
                // The callback never reports exit from here.
                return false;
            });
        }
    }
}
