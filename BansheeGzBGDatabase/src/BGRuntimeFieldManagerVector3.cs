/*
 * Edits a Vector3 field through a popup with x, y and z text boxes in one row. OnClick passes the
 * entity's current value and a setter to Popup. The GUI delegate edits the captured strings, and a
 * second delegate writes back a new Vector3 only when all three parse as floats.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGRuntimeFieldManager.BGFieldManagerAttribute(FieldType = typeof(BGFieldVector3))]
    public class BGRuntimeFieldManagerVector3 : BGRuntimeFieldManagerWithButton<BGFieldVector3>
    {
        protected override void OnClick(BGFieldVector3 field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], f =>
            {
                field[entityIndex] = f;
            }, context);
        }

        public static void Popup(Vector3 val, Action<Vector3> setter, BGFieldCellContext context)
        {
            // Default float formatting produces the starting text.
            var x = val.x + "";
            var y = val.y + "";
            var z = val.z + "";
            BGRuntimeDatabaseEditor.Popup(200, 40, "Set value", () =>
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
                });

                // Always false; this delegate never closes the popup by itself.
                return false;
            }, () =>
            {
                float fx;
                float fy;
                float fz;
                // Short-circuits on the first bad component, so "1", "x", "3" leaves the field
                // unchanged.
                if (float.TryParse(x, out fx) && float.TryParse(y, out fy) && float.TryParse(z, out fz))
                    setter(new Vector3(fx, fy, fz));
            });
        }
    }
}
