/*
 * Supplies the add row for list-of-double cells. The text box keeps its content in newValue
 * between GUI passes. Add parses it with double.TryParse under the current culture, creates the
 * list when the field holds none, and stores it back. Unparsable text adds nothing, and the text
 * stays in the box.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGFieldManager(FieldType = typeof(BGFieldListDouble))]
    public class BGRuntimeFieldManagerListDouble : BGRuntimeFieldManagerListA<BGFieldListDouble>
    {
        private string newValue;

        protected override void AddPanel(BGFieldListDouble field, int entityIndex, BGFieldCellContext context)
        {
            BGRuntimeUtility.Horizontal(() =>
            {
                newValue = GUILayout.TextField(newValue, context.DefaultPopupControlStyle);
                if (GUILayout.Button("Add", context.DefaultPopupButtonStyle) && double.TryParse(newValue, out var result))
                {
                    var value = field.GetValue(entityIndex) as List<double>;
                    if (value == null) value = new List<double>();
                    value.Add(result);
                    field.SetValue(entityIndex, value);
                }
            });
        }
    }
}
