/*
 * Lets a 2D ray cell be edited in a popup. OnClick reads the clicked entity's Ray2D and hands it
 * to Popup with a setter that writes back to that same entity index. Popup turns the origin and
 * direction into four strings that both of its callbacks share. The drawing callback edits those
 * strings in place through ref, and the confirm callback parses them and builds the new ray.
 */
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
            // Both lambdas capture these four locals, so whatever text the fields leave in them is
            // exactly what gets parsed.
            var x = val.origin.x + "";
            var y = val.origin.y + "";
            var dirX = val.direction.x + "";
            var dirY = val.direction.y + "";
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
                    TextField(ref dirX, control);
                    Label("dirY", label);
                    TextField(ref dirY, control);
                });

                // Never closes by itself; the confirm callback does the write.
                return false;
            }, () =>
            {
                // The Ray2D constructor normalizes the direction, so entering 3 and 4 stores a
                // direction of 0.6, 0.8.
                float fx;
                float fy;
                float fdirX;
                float fdirY;
                // All four strings must parse; any failure leaves the stored ray unchanged.
                if (float.TryParse(x, out fx) && float.TryParse(y, out fy) && float.TryParse(dirX, out fdirX) && float.TryParse(dirY, out fdirY))
                    setter(new Ray2D(new Vector2(fx, fy), new Vector2(fdirX, fdirY)));
            });
        }
    }
}
