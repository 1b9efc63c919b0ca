/*
 * Lets a Rect cell be edited in a popup. OnClick passes the clicked entity's Rect to Popup,
 * together with a setter bound to that entity index. Popup keeps x, y, width and height as four
 * shared strings and draws them as two rows of labelled text fields that edit the strings through
 * ref. On confirm it parses all four into a new Rect.
 */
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
            // Numbers become text using the current culture, and float.TryParse reads them back
            // with the same culture, so an unedited value parses again.
            var x = val.x + "";
            var y = val.y + "";
            var width = val.width + "";
            var height = val.height + "";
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
                    TextField(ref width, control);
                    Label("height", label);
                    TextField(ref height, control);
                });

                // Keeps the popup open; the value is written only in the confirm callback.
                return false;
            }, () =>
            {
                // Each text field replaces one component: changing only width to 50 in a rect of
                // 10, 20, 100, 30 stores 10, 20, 50, 30.
                float fx;
                float fy;
                float fwidth;
                float fheight;
                // Parsing is all or nothing: if any of the four strings fails, the rect is not
                // changed.
                if (float.TryParse(x, out fx) && float.TryParse(y, out fy) && float.TryParse(width, out fwidth) && float.TryParse(height, out fheight))
                    setter(new Rect(fx, fy, fwidth, fheight));
            });
        }
    }
}
