using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGRuntimeFieldManager.BGFieldManagerAttribute(FieldType = typeof(BGFieldRay2d))]
    public class BGRuntimeFieldManagerRay2d : BGRuntimeFieldManagerWithButton<BGFieldRay2d>
    {
        protected override void OnClick(BGFieldRay2d field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], f =>
            {
                field[entityIndex] = f;
            }, context);
        }

        public static void Popup(Ray2D val, Action<Ray2D> setter, BGFieldCellContext context)
        {
            // z and w hold the direction components, not extra axes; they match the dirX and dirY
            // fields below.
            var x = val.origin.x + "";
            var y = val.origin.y + "";
            var z = val.direction.x + "";
            var w = val.direction.y + "";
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
                });
                BGRuntimeUtility.Horizontal(() =>
                {
                    Label("dirX", label);
                    TextField(ref z, control);
                    Label("dirY", label);
                    TextField(ref w, control);
                });

                // Never closes by itself; the confirm callback does the write.
                return false;
            }, () =>
            {
                float fcx;
                float fcy;
                float fex;
                float fey;
                // All four strings must parse; any failure leaves the stored ray unchanged.
                if (float.TryParse(x, out fcx) && float.TryParse(y, out fcy) && float.TryParse(z, out fex) && float.TryParse(w, out fey))
                    setter(new Ray2D(new Vector2(fcx, fcy), new Vector2(fex, fey)));
            });
        }
    }
}
