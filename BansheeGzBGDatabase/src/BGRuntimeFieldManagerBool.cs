/*
 * Draws a boolean field's cell in the runtime entities table as a GUILayout toggle and stores a
 * changed value.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGFieldManager(FieldType = typeof(BGFieldBool))]
    public class BGRuntimeFieldManagerBool : BGRuntimeFieldManager
    {
        /// <summary>
        /// A toggle in the cell; a click writes the field.
        /// </summary>
        public override void Edit(BGFieldCellContext context)
        {
            var field = (BGFieldBool) context.field;
            // context.last picks CellToggle, any other cell gets CellToggleLB; the style goes into
            // styles[0] so PreProcess and the toggle both use it.
            context.styles[0] = context.context.guiCustomization.GetCellStyle(context.last ? BGRuntimeStyle.CellToggle : BGRuntimeStyle.CellToggleLB);
            if (BGRuntimeEntitiesTableCustomProcessor.PreProcess(context)) return;
            var value = field[context.entity.Index];
            var newValue = GUILayout.Toggle(value, "", context.styles[0], context.options);
            BGRuntimeEntitiesTableCustomProcessor.PostProcess(context);
            // The field is written only when the toggle's value differs, so frames without a click
            // leave it untouched.
            if (newValue != value) field[context.entity.Index] = newValue;
        }
    }
}
