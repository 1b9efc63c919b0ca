/*
 * Keeps serialized size offsets for the runtime database editor and turns them into heights and
 * font-adjusted GUI styles. Heights are offsets from a 22-pixel base and fonts are offsets from a
 * size of 13. The Range attributes keep the resulting height or size from dropping below zero.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [Serializable]
    public class BGGUICustomization
    {
        /// <summary>
        /// Base font size that every font offset is added to; the lower Range bound of minus this
        /// value keeps a computed size from going negative.
        /// </summary>
        public const int DefaultFontSize = 13;

        /// <summary>
        /// The lower bound of -22 matches the 22-pixel base used by the height properties, so the
        /// smallest height is 0.
        /// </summary>
        [Header("Window")]
        [Tooltip("Increase/decrease window title height")]
        [Range(-22, 50)]
        public int titleHeightExtra = 0;

        [Tooltip("Increase/decrease window title font size (default=13)")]
        [Range(-DefaultFontSize, 50)]
        public int titleFontSizeExtra = 0;

        [Header("Table toolbar")]
        [Tooltip("Increase/decrease table toolbar height")]
        [Range(-22, 50)]
        public int tableToolbarHeightExtra = 0;

        [Tooltip("Increase/decrease table toolbar font size (default=13)")]
        [Range(-DefaultFontSize, 50)]
        public int tableToolbarFontSizeExtra = 0;

        [Header("Table header")]
        [Tooltip("Increase/decrease table header height")]
        [Range(-22, 50)]
        public int tableHeaderHeightExtra = 0;

        [Tooltip("Increase/decrease table header font size (default=13)")]
        [Range(-DefaultFontSize, 50)]
        public int tableHeaderFontSizeExtra = 0;

        [Header("Table row")]
        [Tooltip("Increase/decrease cell height")]
        [Range(-22, 50)]
        public int cellsHeightExtra = 0;

        [Tooltip("Increase/decrease cell font size (default=13)")]
        [Range(-DefaultFontSize, 50)]
        public int cellsFontSizeExtra = 0;

        [Header("Popup window")]
        [Range(-DefaultFontSize, 50)]
        public int popupFontSizeExtra = 0;

        /// <summary>
        /// Returns the given style unchanged when no offset is set. Otherwise it returns a copy
        /// with an absolute size, so the source style's own fontSize is replaced rather than
        /// adjusted: an offset of 3 gives 16 whatever the source size was.
        /// </summary>
        public GUIStyle GetCellStyle(GUIStyle cellStyle)
        {
            if (cellsFontSizeExtra == 0) return cellStyle;

            return new GUIStyle(cellStyle)
            {
                fontSize = DefaultFontSize + cellsFontSizeExtra
            };
        }

        /// <summary>
        /// For example, titleHeightExtra = -5 yields 17.
        /// </summary>
        public int WindowTitleHeight => 22 + titleHeightExtra;
        public int TableHeaderHeight => 22 + tableHeaderHeightExtra;
        public int ToolbarHeaderHeight => 22 + tableToolbarHeightExtra;

        /// <summary>
        /// Works like GetCellStyle but uses the popup offset; the caller's style is never modified.
        /// </summary>
        public GUIStyle GetPopupStyle(GUIStyle style)
        {
            if (popupFontSizeExtra == 0) return style;

            return new GUIStyle(style)
            {
                fontSize = DefaultFontSize + popupFontSizeExtra
            };
        }

        /// <summary>
        /// Same pattern with the toolbar offset; the Benchmarks and Tools buttons are drawn with
        /// the style it returns.
        /// </summary>
        public GUIStyle GetToolbarStyle(GUIStyle cellStyle)
        {
            if (tableToolbarFontSizeExtra == 0) return cellStyle;

            return new GUIStyle(cellStyle)
            {
                fontSize = DefaultFontSize + tableToolbarFontSizeExtra
            };
        }

    }
}
