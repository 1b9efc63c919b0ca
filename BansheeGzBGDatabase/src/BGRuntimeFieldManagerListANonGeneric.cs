/*
 * Edits list-valued cells. The cell button shows the items joined by commas. Clicking it opens a
 * popup that draws a subclass-supplied add panel above a scrolling list of the items, each with a
 * delete button. Deleting an item removes it from the list, writes the list back to the cell and
 * ends the current GUI pass.
 */
using System.Collections;
using UnityEngine;


namespace BansheeGz.BGDatabase
{
    public abstract class BGRuntimeFieldManagerListA : BGRuntimeFieldManagerWithButton
    {
        /// <summary>
        /// Called at the top of the popup on every GUI pass, so subclasses can draw their controls
        /// for adding items there.
        /// </summary>
        protected abstract void AddPanel(BGRuntimeTableContext context, BGFieldCellContext.CellPointer cellPointer);

        protected override string GetButtonText(BGFieldCellContext context)
        {
            var value = (IList) GetValue(context);
            // Null and empty lists both show [None]; items 1, 2 and 3 give "1, 2, 3".
            if (value == null || value.Count == 0) return "[None]";
            var text = "";
            for (var i = 0; i < value.Count; i++)
            {
                if (i != 0) text += ", ";
                text += value[i];
            }

            return text;
        }

        protected override void OnClick(BGRuntimeTableContext context, BGFieldCellContext.CellPointer cellPointer)
        {
            var scrollPane = new BGRuntimeScrollView(() =>
                {
                    //init styles
                    var wordWrapLabelStyle = context.DefaultPopupLabelStyle;

                    var value = (IList) cellPointer.Value;
                    if (value == null)
                    {
                        GUILayout.Label("No values", wordWrapLabelStyle);
                        return;
                    }

                    //init styles
                    var labelStyle = context.GetPopupStyle(BGRuntimeStyle.CellLB);
                    // The row height comes from measuring one line of sample text, so each label
                    // and its delete button share the same height.
                    var labelHeight = labelStyle.CalcSize(new GUIContent("Ty")).y;

                    for (var index = 0; index < value.Count; index++)
                    {
                        // This per-row copy of the index is what each row's delete closure
                        // captures, so the button removes its own row.
                        var i = index;
                        var item = value[i];
                        BGRuntimeUtility.Horizontal(
                            () =>
                            {
                                GUILayout.Label(item.ToString(), labelStyle,
                                    GUILayout.Height(labelHeight), GUILayout.ExpandWidth(true));
                                if (GUILayout.Button("", context.GetPopupStyle(BGRuntimeStyle.ButtonDelete),
                                    GUILayout.Height(labelHeight), GUILayout.Width(22)))
                                {
                                    // The list is changed in place and then assigned back through
                                    // the pointer. ExitGUI stops this pass, because the list just
                                    // got shorter while the loop is still running over it.
                                    value.RemoveAt(i);
                                    cellPointer.Value = value;
                                    GUIUtility.ExitGUI();
                                }
                            }
                        );
                    }
                }, false, false
            );
            BGRuntimeDatabaseEditor.Popup(500, 400, "Set value",
                delegate
                {
                    AddPanel(context, cellPointer);
                    scrollPane.Gui();
                    // This always returns false, so the popup is never closed from inside its draw
                    // callback.
                    return false;
                }, null);
        }
    }
}
