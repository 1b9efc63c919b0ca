/*
 * Edits a Vector2 field through a popup of two text boxes. OnClick passes the entity's current
 * value and a setter to Popup, whose GUI delegate edits captured strings and whose second delegate
 * parses them back into a Vector2.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGRuntimeFieldManager.BGFieldManagerAttribute(FieldType = typeof(BGFieldVector2))]
    public class BGRuntimeFieldManagerVector2 : BGRuntimeFieldManagerWithButton<BGFieldVector2>
    {
        protected override void OnClick(BGFieldVector2 field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], f =>
            {
                field[entityIndex] = f;
            }, context);
        }

        public static void Popup(Vector2 val, Action<Vector2> setter, BGFieldCellContext context)
        {
            // Kept as strings so invalid or partial input can be typed without being rejected on
            // each pass.
            var x = val.x + "";
            var y = val.y + "";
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
                });

                // The GUI delegate never signals closing.
                return false;
            }, () =>
            {
                float fx;
                float fy;
                // Both must parse; otherwise the stored value stays as it was.
                if (float.TryParse(x, out fx) && float.TryParse(y, out fy))
                    setter(new Vector2(fx, fy));
            });
        }
    }
}
