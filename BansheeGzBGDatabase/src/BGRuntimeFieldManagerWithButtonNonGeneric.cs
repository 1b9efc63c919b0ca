/*
 * Base for cell editors that draw one button in the table cell and act when it is pressed. Edit
 * draws the button through ButtonGui and calls the subclass's OnClick with a new pointer to the
 * cell only on a click. Helpers cover fixed-width labels, text fields and a text-entry popup that
 * turns the typed string into a cell value through a callback.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public abstract class BGRuntimeFieldManagerWithButton: BGRuntimeFieldManager
    {
        public override void Edit(BGFieldCellContext context)
        {
            if (!ButtonGui(context)) return;
            OnClick(context, context.CreatePointer());
        }

        //return true if clicked
        protected virtual bool ButtonGui(BGFieldCellContext context)
        {
            // Slot 0 is filled with the button style before PreProcess runs, so the custom
            // processor sees it and can replace it.
            context.styles[0] = context.DefaultButtonCellStyle;

            // When PreProcess returns true, no button is drawn and false is returned, so OnClick
            // cannot run.
            if (!BGRuntimeEntitiesTableCustomProcessor.PreProcess(context))
            {
                var b = GUILayout.Button(GetButtonText(context), context.styles[0], context.options);
                BGRuntimeEntitiesTableCustomProcessor.PostProcess(context);
                return b;
            }

            return false;
        }

        protected abstract void OnClick(BGRuntimeTableContext context, BGFieldCellContext.CellPointer cellPointer);

        protected virtual string GetButtonText(BGFieldCellContext context)
        {
            return context.field.ToString(context.entity.Index);
        }

        protected static void Label(string message, GUIStyle labelStyle)
        {
            // The label's width is set to the measured size of the message, so it takes only the
            // room its text needs.
            GUILayout.Label(message, labelStyle, GUILayout.Width(labelStyle.CalcSize(new GUIContent(message)).x));
        }

        protected static void TextField(ref string value, GUIStyle style)
        {
            value = GUILayout.TextField(value, style);
        }

        public static void SetValuePopup(BGFieldCellContext.CellPointer cellPointer, GUIStyle style, Func<string, object> trySetValue)
        {
            
            // A null cell value starts the text field empty.
            var value = cellPointer.Value?.ToString() ?? "";
            var hotfocus = new BGTransferFocus(true);
            BGRuntimeDatabaseEditor.Popup(200, 40, "Set value",
                delegate
                {
                    hotfocus.Start();
                    TextField(ref value, style);
                    hotfocus.End();

                    return false;
                },
                delegate
                {
                    var result = trySetValue(value);
                    // A null result from trySetValue leaves the cell unchanged.
                    if (result != null) cellPointer.Value = result;
                }
            );
        }
    }
}
