/*
 * Edits a Vector4 field through a popup with x, y, z and w text boxes in a single row. OnClick
 * passes the entity's current value and a setter to Popup. The strings are captured by the GUI
 * delegate, so edits persist across passes without touching the field, and a second delegate
 * converts them back into a Vector4 through the setter only if every component parses.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGRuntimeFieldManager.BGFieldManagerAttribute(FieldType = typeof(BGFieldVector4))]
    public class BGRuntimeFieldManagerVector4 : BGRuntimeFieldManagerWithButton<BGFieldVector4>
    {
        protected override void OnClick(BGFieldVector4 field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], f =>
            {
                field[entityIndex] = f;
            }, context);
        }

        public static void Popup(Vector4 val, Action<Vector4> setter, BGFieldCellContext context)
        {
            // Each float becomes text through its default ToString.
            var x = val.x + "";
            var y = val.y + "";
            var z = val.z + "";
            var w = val.w + "";

            // The popup is 300 wide to fit four label and box pairs on one row.
            BGRuntimeDatabaseEditor.Popup(300, 40, "Set value", () =>
            {
                var label = context.DefaultPopupLabelStyle;
                var control = context.DefaultPopupControlStyle;
                BGRuntimeUtility.Horizontal(() =>
                {
                    Label("x", label);
                    TextField(ref x, control);
                    Label("y", label);
                    TextField(ref y, control);
                    Label("z", label);
                    TextField(ref z, control);
                    Label("w", label);
                    TextField(ref w, control);
                });

                // The GUI delegate always returns false and never asks to close.
                return false;
            }, () =>
            {
                float fx;
                float fy;
                float fz;
                float fw;
                // All four must parse; any failure leaves the stored vector unchanged.
                if (float.TryParse(x, out fx) && float.TryParse(y, out fy) && float.TryParse(z, out fz) && float.TryParse(w, out fw))
                    setter(new Vector4(fx, fy, fz, fw));
            });
        }
    }
}
