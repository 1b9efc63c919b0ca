/*
 * Shared base for list-valued fields. The cell button shows the list items joined by commas, or
 * [None] when the value is not a list or is empty. Clicking opens a popup that first draws the
 * subclass's AddPanel, then a scroll list of the current items, each with a delete button.
 */
using System.Collections;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    //used for list fields (like list double and stuff)
    public abstract class BGRuntimeFieldManagerListA<T> : BGRuntimeFieldManagerWithButton<T> where T : BGField
    {
        protected abstract void AddPanel(T field, int entityIndex, BGFieldCellContext context);

        protected override string GetButtonText(T fieldTyped, int entityIndex)
        {
            // Any value that is not an IList, null included, counts as none; e.g. items 1, 2, 3
            // show "1, 2, 3".
            if (!(fieldTyped.GetValue(entityIndex) is IList val)) return "[None]";
            if (val.Count == 0) return "[None]";
            var res = "";
            for (var i = 0; i < val.Count; i++)
            {
                if (i != 0) res += ", ";
                res += val[i];
            }

            return res;
        }

        protected override void OnClick(T field, int entityIndex, BGFieldCellContext context)
        {
            var scrollPane = new BGRuntimeScrollView(() =>
            {
                var labelStyle = context.DefaultPopupLabelStyle;
                // Read on every GUI pass, so items added through AddPanel show up in the list
                // straight away.
                if (!(field.GetValue(entityIndex) is IList values))
                {
                    GUILayout.Label("No values", labelStyle);
                    return;
                }

                var style = context.GetPopupStyle(BGRuntimeStyle.CellLB);
                // Measured once from a sample string, so all item labels and delete buttons share
                // the same row height.
                var height = style.CalcSize(new GUIContent("Ty")).y;
                for (int i = 0; i < values.Count; i++)
                {
                    var value = values[i];
                    BGRuntimeUtility.Horizontal(() =>
                    {
                        GUILayout.Label(value.ToString(), style, GUILayout.Height(height), GUILayout.ExpandWidth(true));

                        if (GUILayout.Button("", context.GetPopupStyle(BGRuntimeStyle.ButtonDelete), GUILayout.Height(height), GUILayout.Width(22)))
                        {
                            // Removes the item and writes the list back, so the change is seen;
                            // ExitGUI stops the loop, which now holds stale indices.
                            values.RemoveAt(i);
                            field.SetValue(entityIndex, values);
                            GUIUtility.ExitGUI();
                        }
                    });
                }
            }, false, false);


            BGRuntimeDatabaseEditor.Popup(500, 400, "Set value", () =>
            {
                AddPanel(field, entityIndex, context);
                scrollPane.Gui();
                // The callback never reports exit from here.
                return false;
            });
        }
    }
}
