/*
 * Edits a Ray field through a popup with two rows of text boxes, origin x, y, z and direction x,
 * y, z. OnClick passes the entity's current value and a setter to Popup. All six components are
 * held as captured strings, so text being typed persists across GUI passes. A second delegate
 * parses them and builds a new Ray only if all six parse.
 */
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
            // Each component is turned into text with the float's default ToString.
            var x = val.origin.x + "";
            var y = val.origin.y + "";
            var z = val.origin.z + "";
            var dirX = val.direction.x + "";
            var dirY = val.direction.y + "";
            var dirZ = val.direction.z + "";
            BGRuntimeDatabaseEditor.Popup(400, 40, "Set value", () =>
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
                BGRuntimeUtility.Horizontal(() =>
                {
                    Label("dirX", label);
                    TextField(ref dirX, control);
                    Label("dirY", label);
                    TextField(ref dirY, control);
                    Label("dirZ", label);
                    TextField(ref dirZ, control);
                });

                // Returning false means the GUI delegate itself never requests closing.
                return false;
            }, () =>
            {
                float fx;
                float fy;
                float fz;
                float fdirX;
                float fdirY;
                float fdirZ;
                // A single unparsable box skips the setter entirely; Unity's Ray constructor
                // normalizes the direction, so typing 0, 0, 5 stores 0, 0, 1.
                if (float.TryParse(x, out fx) && float.TryParse(y, out fy) && float.TryParse(z, out fz) && float.TryParse(dirX, out fdirX) && float.TryParse(dirY, out fdirY) && float.TryParse(dirZ, out fdirZ))
                    setter(new Ray(new Vector3(fx, fy, fz), new Vector3(fdirX, fdirY, fdirZ)));
            });
        }
    }
}
