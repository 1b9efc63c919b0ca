/*
 * Holds the fixed list of built-in interface icons. Each icon is a slice of the shared
 * decompressed resource array, and BGUiIcon turns that slice into an RGBA32 texture on first use.
 * Each entry gives a byte offset, a byte length, a width and a height. The slices follow one
 * another without gaps in declaration order, so each offset equals the previous offset plus the
 * previous length. BGUiIcon.Data has to be set before any of these icons' Texture is read.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// Static readonly fields are created once, when the class is first used. Each BGUiIcon caches
    /// its own texture, so all callers share one texture per icon.
    /// </summary>
    public static class BGBinaryRuntimeResources
    {

        /// <summary>
        /// Length is width times height times 4 bytes for RGBA32: 22 × 22 × 4 = 1936, which is also
        /// where the next slice starts.
        /// </summary>
        public static readonly BGUiIcon BGBox = new BGUiIcon(0, 1936, 22, 22);
        /// <summary>
        /// 32 × 32 × 4 = 4096, ending at 1936 + 4096 = 6032, the offset of the next entry.
        /// </summary>
        public static readonly BGUiIcon BGButton = new BGUiIcon(1936, 4096, 32, 32);
        public static readonly BGUiIcon BGButtonAdd = new BGUiIcon(6032, 1936, 22, 22);
        public static readonly BGUiIcon BGButtonAddPressed = new BGUiIcon(7968, 1936, 22, 22);
        public static readonly BGUiIcon BGButtonBackground = new BGUiIcon(9904, 1936, 22, 22);
        public static readonly BGUiIcon BGButtonBackgroundLB = new BGUiIcon(11840, 1936, 22, 22);
        public static readonly BGUiIcon BGButtonDelete = new BGUiIcon(13776, 1936, 22, 22);
        public static readonly BGUiIcon BGButtonDeletePressed = new BGUiIcon(15712, 1936, 22, 22);
        public static readonly BGUiIcon BGButtonPressed = new BGUiIcon(17648, 4096, 32, 32);
        public static readonly BGUiIcon BGCell = new BGUiIcon(21744, 4096, 32, 32);
        public static readonly BGUiIcon BGCellActive = new BGUiIcon(25840, 4096, 32, 32);
        /// <summary>
        /// Non-square slices follow the same rule: 64 × 32 × 4 = 8192.
        /// </summary>
        public static readonly BGUiIcon BGCellButton = new BGUiIcon(29936, 8192, 64, 32);
        public static readonly BGUiIcon BGCellButtonLB = new BGUiIcon(38128, 8192, 64, 32);
        public static readonly BGUiIcon BGCellButtonPressed = new BGUiIcon(46320, 8192, 64, 32);
        public static readonly BGUiIcon BGCellButtonPressedLB = new BGUiIcon(54512, 8192, 64, 32);
        public static readonly BGUiIcon BGCellLB = new BGUiIcon(62704, 4096, 32, 32);
        public static readonly BGUiIcon BGCellToggle = new BGUiIcon(66800, 2376, 27, 22);
        public static readonly BGUiIcon BGCellToggleLB = new BGUiIcon(69176, 2376, 27, 22);
        public static readonly BGUiIcon BGCellToggleOn = new BGUiIcon(71552, 2376, 27, 22);
        public static readonly BGUiIcon BGCellToggleOnLB = new BGUiIcon(73928, 2376, 27, 22);
        public static readonly BGUiIcon BGDatabaseIcon = new BGUiIcon(76304, 1936, 22, 22);
        /// <summary>
        /// 18 × 19 × 4 = 1368.
        /// </summary>
        public static readonly BGUiIcon BGFirst = new BGUiIcon(78240, 1368, 18, 19);
        public static readonly BGUiIcon BGHeader = new BGUiIcon(79608, 4096, 32, 32);
        public static readonly BGUiIcon BGHeaderAsc = new BGUiIcon(83704, 1936, 22, 22);
        public static readonly BGUiIcon BGHeaderDesc = new BGUiIcon(85640, 1936, 22, 22);
        public static readonly BGUiIcon BGHeaderLTB = new BGUiIcon(87576, 4096, 32, 32);
        public static readonly BGUiIcon BGHScrollBack = new BGUiIcon(91672, 4096, 32, 32);
        public static readonly BGUiIcon BGHScrollLeft = new BGUiIcon(95768, 4096, 32, 32);
        public static readonly BGUiIcon BGHScrollRight = new BGUiIcon(99864, 4096, 32, 32);
        public static readonly BGUiIcon BGHScrollThumb = new BGUiIcon(103960, 4096, 32, 32);
        public static readonly BGUiIcon BGLast = new BGUiIcon(108056, 1368, 18, 19);
        public static readonly BGUiIcon BGNext = new BGUiIcon(109424, 1368, 18, 19);
        public static readonly BGUiIcon BGPrevious = new BGUiIcon(110792, 1368, 18, 19);
        /// <summary>
        /// 10 × 10 × 4 = 400.
        /// </summary>
        public static readonly BGUiIcon BGRemoveIcon = new BGUiIcon(112160, 400, 10, 10);
        public static readonly BGUiIcon BGResizeD = new BGUiIcon(112560, 1024, 16, 16);
        public static readonly BGUiIcon BGResizeH = new BGUiIcon(113584, 800, 20, 10);
        public static readonly BGUiIcon BGResizeV = new BGUiIcon(114384, 800, 10, 20);
        public static readonly BGUiIcon BGSelected = new BGUiIcon(115184, 1936, 22, 22);
        public static readonly BGUiIcon BGTableName = new BGUiIcon(117120, 4096, 32, 32);
        public static readonly BGUiIcon BGVScrollBack = new BGUiIcon(121216, 4096, 32, 32);
        public static readonly BGUiIcon BGVScrollBottom = new BGUiIcon(125312, 4096, 32, 32);
        public static readonly BGUiIcon BGVScrollThumb = new BGUiIcon(129408, 4096, 32, 32);
        public static readonly BGUiIcon BGVScrollTop = new BGUiIcon(133504, 4096, 32, 32);
        public static readonly BGUiIcon BGWindowHeader = new BGUiIcon(137600, 1936, 22, 22);
        /// <summary>
        /// 8 × 7 × 4 = 224.
        /// </summary>
        public static readonly BGUiIcon EditorTextFieldFocused = new BGUiIcon(139536, 224, 8, 7);
        /// <summary>
        /// This slice ends at 139760 + 224 = 139984, so the decompressed array must hold at least
        /// that many bytes or reading this icon's Texture throws.
        /// </summary>
        public static readonly BGUiIcon EditorTextFieldNormal = new BGUiIcon(139760, 224, 8, 7);
    }
}
