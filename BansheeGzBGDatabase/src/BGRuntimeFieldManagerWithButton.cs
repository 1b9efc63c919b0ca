/*
 * Base for managers that draw a cell as a button and open an editor only when it is clicked.
 * ButtonGui puts the default button style into the context and lets the custom pre-processor take
 * over the cell, which then counts as not clicked. Otherwise it draws the button with the possibly
 * replaced style before post-processing. Subclasses supply OnClick and may override the button
 * text, which by default is the field's string form for that entity.
 */
using System;
using System.Linq;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    //used for enums and stuf like that
    public abstract class BGRuntimeFieldManagerWithButton<T> : BGRuntimeFieldManager where T : BGField
    {
        protected abstract void OnClick(T field, int entityIndex, BGFieldCellContext cellContext);

        public override void Edit(BGFieldCellContext context)
        {
            if (!ButtonGui(context)) return;
            OnClick((T) context.field, context.entity.Index, context);
        }

        protected virtual bool ButtonGui(BGFieldCellContext context)
        {
            context.styles[0] = context.DefaultButtonCellStyle;
            if (BGRuntimeEntitiesTableCustomProcessor.PreProcess(context)) return false;
            var res = GUILayout.Button(GetButtonText((T) context.field, context.entity.Index), context.styles[0], context.options);
            BGRuntimeEntitiesTableCustomProcessor.PostProcess(context);
            return res;
        }


        protected virtual string GetButtonText(T fieldTyped, int entityIndex)
        {
            return fieldTyped.ToString(entityIndex);
        }

        protected static void Label(string message, GUIStyle labelStyle)
        {
            // The width is fitted to the measured text, so the label does not stretch across the
            // row.
            GUILayout.Label(message, labelStyle, GUILayout.Width(labelStyle.CalcSize(new GUIContent(message)).x));
        }

        protected static void TextField(ref string value, GUIStyle style)
        {
            value = GUILayout.TextField(value, style);
        }
    }
}
