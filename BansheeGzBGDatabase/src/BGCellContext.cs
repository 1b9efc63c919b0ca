/*
 * Carries per-cell state for drawing the runtime entities table. The row part holds the entity and
 * the table context. The cell part adds the column kind, width, last-column flag and the style and
 * layout options handed to GUILayout. The field cell adds the field plus default styles looked up
 * through the table's GUI customization.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGCellContext : BGRowContext
    {
        public enum ColumnTypeEnum
        {
            Index, Delete, Field
        }


        public ColumnTypeEnum columnType;


        public float width;

        public bool last;


        public Rect CellRect
        {
            get
            {
                // Takes the last layout rect and keeps only its right-most width pixels; e.g. a
                // last rect spanning x 100 to 300 with width 80 gives x 220, width 80.
                var rect = GUILayoutUtility.GetLastRect();
                return new Rect(rect)
                {
                    x = rect.xMax - width,
                    width = width
                };
            }
        }

        /// <summary>
        /// One slot that managers fill with a default style before the custom pre-processor runs,
        /// so the pre-processor may swap it before the control is drawn.
        /// </summary>
        public GUIStyle[] styles = new GUIStyle[1];
        public GUILayoutOption[] options;
    }

    public class BGFieldCellContext : BGCellContext
    {
        public BGField field;


        public BGFieldCellContext()
        {
            columnType = ColumnTypeEnum.Field;
        }

        /// <summary>
        /// The last cell gets the Cell style and other cells the CellLB variant; the button style
        /// follows the same rule.
        /// </summary>
        public GUIStyle DefaultCellStyle => context.guiCustomization.GetCellStyle(last ? BGRuntimeStyle.Cell : BGRuntimeStyle.CellLB);
        public GUIStyle DefaultButtonCellStyle => context.guiCustomization.GetCellStyle(last ? BGRuntimeStyle.CellButton : BGRuntimeStyle.CellButtonLB);
        public GUIStyle DefaultPopupControlStyle => context.guiCustomization.GetPopupStyle(BGRuntimeStyle.Editor_textField);
        public GUIStyle DefaultPopupLabelStyle => context.guiCustomization.GetPopupStyle(BGRuntimeStyle.Editor_label);
        public GUIStyle DefaultPopupButtonStyle => context.guiCustomization.GetPopupStyle(BGRuntimeStyle.Button);

        public GUIStyle GetPopupStyle(GUIStyle style)
        {
            return context.guiCustomization.GetPopupStyle(style);
        }
    }

    //context for customization
    public class BGRowContext
    {
        public BGEntity entity;

        public BGRuntimeEntitiesTableContext context;
    }
}
