/*
 * Supplies the add row for list-of-int cells. The text box keeps its content in newValue between
 * GUI passes. Add parses it with int.TryParse, creates the list when the field holds none, and
 * stores it back. Text that is not a whole number in int range adds nothing, and the text stays in
 * the box.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGFieldManager(FieldType = typeof(BGFieldListInt))]
    public class BGRuntimeFieldManagerListInt : BGRuntimeFieldManagerListA<BGFieldListInt>
    {
        private string newValue;

        protected override void AddPanel(BGFieldListInt field, int entityIndex, BGFieldCellContext context)
        {
            BGRuntimeUtility.Horizontal(() =>
            {
                newValue = GUILayout.TextField(newValue, context.DefaultPopupControlStyle);
                if (GUILayout.Button("Add", context.DefaultPopupButtonStyle) && int.TryParse(newValue, out var result))
                {
                    var value = field.GetValue(entityIndex) as List<int>;
                    if (value == null) value = new List<int>();
                    value.Add(result);
                    field.SetValue(entityIndex, value);
                }
            });
        }
    }
}
