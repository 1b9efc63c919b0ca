using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGRuntimeFieldManager.BGFieldManagerAttribute(FieldType = typeof(BGFieldRect))]
    public class BGRuntimeFieldManagerRect : BGRuntimeFieldManagerWithButton<BGFieldRect>
    {
        protected override void OnClick(BGFieldRect field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], f =>
            {
                field[entityIndex] = f;
            }, context);
        }

        public static void Popup(Rect val, Action<Rect> setter, BGFieldCellContext context)
        {
            // z and w carry width and height, shown under those labels below.
            var x = val.x + "";
            var y = val.y + "";
            var z = val.width + "";
            var w = val.height + "";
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
                    Label("width", label);
                    TextField(ref z, control);
                    Label("height", label);
                    TextField(ref w, control);
                });

                // Keeps the popup open; the value is written only in the confirm callback.
                return false;
            }, () =>
            {
                float fcx;
                float fcy;
                float fex;
                float fey;
                // Parsing is all or nothing: if any of the four strings fails, the rect is not
                // changed.
                if (float.TryParse(x, out fcx) && float.TryParse(y, out fcy) && float.TryParse(z, out fex) && float.TryParse(w, out fey))
                    setter(new Rect(fcx, fcy, fex, fey));
            });
        }
    }
}
