/*
 * Supplies the add row for list-of-long cells. The text box keeps its content in newValue between
 * GUI passes. Add parses it with long.TryParse, creates the list when the field holds none, and
 * stores it back. Text that is not a whole number in long range adds nothing, and the text stays
 * in the box.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGFieldManager(FieldType = typeof(BGFieldListLong))]
    public class BGRuntimeFieldManagerListLong : BGRuntimeFieldManagerListA<BGFieldListLong>
    {
        private string newValue;

        protected override void AddPanel(BGFieldListLong field, int entityIndex, BGFieldCellContext context)
        {
            BGRuntimeUtility.Horizontal(() =>
            {
                newValue = GUILayout.TextField(newValue, context.DefaultPopupControlStyle);
                if (GUILayout.Button("Add", context.DefaultPopupButtonStyle) && long.TryParse(newValue, out var result))
                {
                    var value = field.GetValue(entityIndex) as List<long>;
                    if (value == null) value = new List<long>();
                    value.Add(result);
                    field.SetValue(entityIndex, value);
                }
            });
        }
    }
}
