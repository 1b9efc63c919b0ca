/*
 * Edits a Quaternion field through a popup with one text box per component. OnClick passes the
 * entity's current value and a setter to Popup. Components are kept as captured strings, so partly
 * typed text survives between GUI passes even when it is not yet a number. A second delegate
 * parses all four and calls the setter only if every one parses.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGRuntimeFieldManager.BGFieldManagerAttribute(FieldType = typeof(BGFieldQuaternion))]
    public class BGRuntimeFieldManagerQuaternion : BGRuntimeFieldManagerWithButton<BGFieldQuaternion>
    {
        protected override void OnClick(BGFieldQuaternion field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], f =>
            {
                field[entityIndex] = f;
            }, context);
        }

        public static void Popup(Quaternion val, Action<Quaternion> setter, BGFieldCellContext context)
        {
            // Concatenating with an empty string formats each float with its default ToString.
            var x = val.x + "";
            var y = val.y + "";
            var z = val.z + "";
            var w = val.w + "";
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

                // Always false, so this delegate never asks the popup to close.
                return false;
            }, () =>
            {
                float fx;
                float fy;
                float fz;
                float fw;
                // The && chain stops at the first failed parse and leaves the field unchanged;
                // components are not normalized, so 0,0,0,2 is stored as typed.
                if (float.TryParse(x, out fx) && float.TryParse(y, out fy) && float.TryParse(z, out fz) && float.TryParse(w, out fw))
                    setter(new Quaternion(fx, fy, fz, fw));
            });
        }
    }
}
