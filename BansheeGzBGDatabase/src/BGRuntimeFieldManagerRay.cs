using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGRuntimeFieldManager.BGFieldManagerAttribute(FieldType = typeof(BGFieldRay))]
    public class BGRuntimeFieldManagerRay : BGRuntimeFieldManagerWithButton<BGFieldRay>
    {
        protected override void OnClick(BGFieldRay field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], f =>
            {
                field[entityIndex] = f;
            }, context);
        }

        public static void Popup(Ray val, Action<Ray> setter, BGFieldCellContext context)
        {
            // Origin and direction are kept as six separate strings so each field can be edited
            // freely.
            var cx = val.origin.x + "";
            var cy = val.origin.y + "";
            var cz = val.origin.z + "";
            var ex = val.direction.x + "";
            var ey = val.direction.y + "";
            var ez = val.direction.z + "";
            // Wider than the other popups because each row holds three label and field pairs.
            BGRuntimeDatabaseEditor.Popup(400, 40, "Set value", () =>
            {
                var label = context.DefaultPopupLabelStyle;
                var control = context.DefaultPopupControlStyle;
                BGRuntimeUtility.Horizontal(() =>
                {
                    Label("x", label);
                    TextField(ref cx, control);
                    Label("y", label);
                    TextField(ref cy, control);
                    Label("z", label);
                    TextField(ref cz, control);
                });
                BGRuntimeUtility.Horizontal(() =>
                {
                    Label("dirX", label);
                    TextField(ref ex, control);
                    Label("dirY", label);
                    TextField(ref ey, control);
                    Label("dirZ", label);
                    TextField(ref ez, control);
                });

                // Returning false keeps the popup open; the value is applied only through the
                // confirm callback.
                return false;
            }, () =>
            {
                float fcx;
                float fcy;
                float fcz;
                float fex;
                float fey;
                float fez;
                // Every one of the six strings must parse as a float; if any fails the setter is
                // skipped and the stored ray stays as it was.
                if (float.TryParse(cx, out fcx) && float.TryParse(cy, out fcy) && float.TryParse(cz, out fcz) && float.TryParse(ex, out fex) && float.TryParse(ey, out fey) && float.TryParse(ez, out fez))
                    setter(new Ray(new Vector3(fcx, fcy, fcz), new Vector3(fex, fey, fez)));
            });
        }
    }
}
