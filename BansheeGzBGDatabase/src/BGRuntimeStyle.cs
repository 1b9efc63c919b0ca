/*
 * Builds and caches the GUIStyle objects used to draw the runtime database GUI. Each public
 * property hands its own static field and a factory lambda to Get. On first use, Get builds the
 * style from textures in BGBinaryRuntimeResources and keeps it for later calls. It rebuilds the
 * style whenever the cached copy's normal background reads as null. Because the fields are static,
 * every view shares the same instances, so changing one at runtime affects all callers.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase {
	public class BGRuntimeStyle {
		/// <summary>
		/// Lazily filled caches, one per property below; each starts null and is written only
		/// through Get's ref parameter.
		/// </summary>
		static GUIStyle windowTitle;
		static GUIStyle tableName;
		static GUIStyle box;
		static GUIStyle button;
		static GUIStyle editor_label;
		static GUIStyle cellHeader;
		static GUIStyle cellHeaderLTB;
		static GUIStyle cell;
		static GUIStyle cellLB;
		static GUIStyle editor_textField;
		static GUIStyle cellHeaderDesc;
		static GUIStyle cellHeaderAsc;
		static GUIStyle cellButton;
		static GUIStyle cellButtonLB;
		static GUIStyle cellToggle;
		static GUIStyle cellToggleLB;
		static GUIStyle buttonBackground;
		static GUIStyle buttonBackgroundLB;
		static GUIStyle buttonDelete;
		static GUIStyle buttonAdd;

		/// <summary>
		/// Builds the style by calling getter, stores it through the ref and returns it, when the
		/// cache is null or when, unless noTexture is true, its normal background is null. A
		/// texture that has been destroyed on the Unity side also compares equal to null, so such a
		/// style is rebuilt with fresh textures. Otherwise the cached instance is returned
		/// unchanged.
		/// </summary>
		public static GUIStyle Get(ref GUIStyle style, Func<GUIStyle> getter, bool noTexture = false) => (style == null || !noTexture && style.normal.background == null) ? style = getter() : style;

		/// <summary>
		/// The 4-pixel border marks the texture edges that are kept unscaled when the header is
		/// stretched to its width; text is bold white.
		/// </summary>
		public static GUIStyle WindowTitle => Get(ref windowTitle,
			() => new GUIStyle {
				padding = new RectOffset(4, 4, 4, 4), border = new RectOffset(4, 4, 4, 4), fontStyle = FontStyle.Bold,
				normal = {
					background = BGBinaryRuntimeResources.BGWindowHeader.Texture, textColor = new Color32(255, 255, 255, 255),
				},
			});

		/// <summary>
		/// fixedHeight 18 makes every use of this style 18 pixels tall regardless of layout
		/// options; the 8-pixel border keeps the texture corners unstretched.
		/// </summary>
		public static GUIStyle TableName => Get(ref tableName,
			() => new GUIStyle {
				padding = new RectOffset(14, 20, 2, 2), border = new RectOffset(8, 8, 8, 8), fixedHeight = 18, fontStyle = FontStyle.Bold,
				normal = {background = BGBinaryRuntimeResources.BGTableName.Texture, textColor = new Color32(102, 144, 165, 255)},
			});

		public static GUIStyle Box => Get(ref box, () => new GUIStyle {
			border = new RectOffset(8, 8, 8, 8), normal = {background = BGBinaryRuntimeResources.BGBox.Texture },
		});

		/// <summary>
		/// Normal and active use the same text color, so only the background switches to the
		/// pressed texture while the mouse is held.
		/// </summary>
		public static GUIStyle Button => Get(ref button, () => new GUIStyle {
			border = new RectOffset(4, 4, 4, 4), padding = new RectOffset(2, 2, 2, 2), margin = new RectOffset(1, 1, 1, 1),
			alignment = TextAnchor.MiddleCenter, clipping = TextClipping.Clip,
			normal = {
				background = BGBinaryRuntimeResources.BGButton.Texture,
				textColor = new Color32(37, 54, 60, 255),
			},
			active = {
				background = BGBinaryRuntimeResources.BGButtonPressed.Texture,
				textColor = new Color32(37, 54, 60, 255),
			},
		});

		/// <summary>
		/// The "label" string turns into the current GUI skin's label style, and only its font is
		/// copied. No background is set here. With rich text off, markup in values is shown as
		/// typed.
		/// </summary>
		public static GUIStyle Editor_label => Get(ref editor_label, () => new GUIStyle {
			border = new RectOffset(0, 0, 0, 0), padding = new RectOffset(2, 2, 1, 2), margin = new RectOffset(4, 4, 2, 2),
			overflow = new RectOffset(0, 0, 0, 0),
			font = new GUIStyle("label").font, clipping = TextClipping.Clip, richText = false,
			normal = {
				textColor = Color.white,
			},
		});

		/// <summary>
		/// Identical to CellHeaderLTB except for the texture; BGRuntimeTable uses this one for the
		/// last column's header and CellHeaderLTB for all others.
		/// </summary>
		public static GUIStyle CellHeader => Get(ref cellHeader, () => new GUIStyle {
			fontSize = 12, padding = new RectOffset(4, 4, 4, 4), border = new RectOffset(8, 8, 8, 8),
			alignment = TextAnchor.MiddleCenter, clipping = TextClipping.Clip,
			normal = {
				textColor = Color.white, background = BGBinaryRuntimeResources.BGHeader.Texture,
			},
		});

		public static GUIStyle CellHeaderLTB => Get(ref cellHeaderLTB, () => new GUIStyle {
			fontSize = 12, padding = new RectOffset(4, 4, 4, 4), border = new RectOffset(8, 8, 8, 8),
			alignment = TextAnchor.MiddleCenter, clipping = TextClipping.Clip,
			normal = {
				textColor = Color.white, background = BGBinaryRuntimeResources.BGHeaderLTB.Texture,
			},
		});

		/// <summary>
		/// Active and focused share the BGCellActive texture, so a pressed cell and a
		/// keyboard-focused cell look the same.
		/// </summary>
		public static GUIStyle Cell => Get(ref cell, () => new GUIStyle {
			padding = new RectOffset(4, 4, 4, 4), border = new RectOffset(8, 8, 8, 8),
			clipping = TextClipping.Clip, richText = false,
			normal = {
				background = BGBinaryRuntimeResources.BGCell.Texture,
			},
			active = {
				background = BGBinaryRuntimeResources.BGCellActive.Texture,
			},
			focused = {
				background = BGBinaryRuntimeResources.BGCellActive.Texture,
			},
		});

		/// <summary>
		/// Same layout as Cell; only the normal texture differs.
		/// </summary>
		public static GUIStyle CellLB => Get(ref cellLB, () => new GUIStyle {
			padding = new RectOffset(4, 4, 4, 4), border = new RectOffset(8, 8, 8, 8),
			clipping = TextClipping.Clip, richText = false,
			normal = {
				background = BGBinaryRuntimeResources.BGCellLB.Texture,
			},
			active = {
				background = BGBinaryRuntimeResources.BGCellActive.Texture,
			},
			focused = {
				background = BGBinaryRuntimeResources.BGCellActive.Texture,
			},
		});

		/// <summary>
		/// Black text is set for all four normal states and all four on states. Only normal and
		/// focused carry textures, so the field's background changes when it takes keyboard focus.
		/// TextOnly drops any image in the content.
		/// </summary>
		public static GUIStyle Editor_textField => Get(ref editor_textField, () => new GUIStyle {
			border = new RectOffset(3, 3, 3, 3), padding = new RectOffset(3, 3, 1, 2), margin = new RectOffset(4, 4, 2, 2),
			overflow = new RectOffset(0, 0, 0, 0),
			clipping = TextClipping.Clip, imagePosition = ImagePosition.TextOnly, richText = false,
			active = {textColor = new Color(0f, 0f, 0f, 1f)},
			focused = {
				textColor = new Color(0f, 0f, 0f, 1f),
				background = BGBinaryRuntimeResources.EditorTextFieldFocused.Texture,
			},
			hover = {textColor = new Color(0f, 0f, 0f, 1f)},
			normal = {
				textColor = new Color(0f, 0f, 0f, 1f),
				background = BGBinaryRuntimeResources.EditorTextFieldNormal.Texture,
			},
			onActive = {textColor = new Color(0f, 0f, 0f, 1f)},
			onFocused = {textColor = new Color(0f, 0f, 0f, 1f)},
			onHover = {textColor = new Color(0f, 0f, 0f, 1f)},
			onNormal = {textColor = new Color(0f, 0f, 0f, 1f)},
		});

		/// <summary>
		/// The right border of 16, against 8 on the other sides, keeps the rightmost 16 texture
		/// pixels unscaled. Asc below differs only in its texture.
		/// </summary>
		public static GUIStyle CellHeaderDesc => Get(ref cellHeaderDesc, () => new GUIStyle {
			fontSize = 11, padding = new RectOffset(4, 4, 4, 4), border = new RectOffset(8, 16, 8, 8),
			alignment = TextAnchor.MiddleCenter,
			normal = {
				textColor = Color.white, background = BGBinaryRuntimeResources.BGHeaderDesc.Texture,
			},
		});

		public static GUIStyle CellHeaderAsc => Get(ref cellHeaderAsc, () => new GUIStyle {
			fontSize = 11, padding = new RectOffset(4, 4, 4, 4), border = new RectOffset(8, 16, 8, 8),
			alignment = TextAnchor.MiddleCenter,
			normal = {
				textColor = Color.white, background = BGBinaryRuntimeResources.BGHeaderAsc.Texture,
			},
		});

		/// <summary>
		/// wordWrap lets long text wrap within the cell's fixed width. Pressing changes both the
		/// texture and the text color.
		/// </summary>
		public static GUIStyle CellButton => Get(ref cellButton, () => new GUIStyle {
			padding = new RectOffset(8, 4, 4, 4), border = new RectOffset(8, 8, 8, 8), clipping = TextClipping.Clip,wordWrap = true,
			normal = {
				background = BGBinaryRuntimeResources.BGCellButton.Texture,
				textColor = new Color32(4, 86, 107, 255),
			},
			active = {
				background = BGBinaryRuntimeResources.BGCellButtonPressed.Texture,
				textColor = new Color32(117, 189, 206, 255),
			},
		});

		/// <summary>
		/// Same as CellButton but with the LB normal and pressed textures.
		/// </summary>
		public static GUIStyle CellButtonLB => Get(ref cellButtonLB, () => new GUIStyle {
			padding = new RectOffset(8, 4, 4, 4), border = new RectOffset(8, 8, 8, 8), clipping = TextClipping.Clip,wordWrap = true,
			normal = {
				background = BGBinaryRuntimeResources.BGCellButtonLB.Texture,
				textColor = new Color32(4, 86, 107, 255),
			},
			active = {
				background = BGBinaryRuntimeResources.BGCellButtonPressedLB.Texture,
				textColor = new Color32(117, 189, 206, 255),
			},
		});

		/// <summary>
		/// onNormal is drawn while the toggle is on. The right padding of 22 and MiddleRight
		/// alignment keep text clear of the rightmost 22 pixels, which the right border keeps
		/// unscaled.
		/// </summary>
		public static GUIStyle CellToggle => Get(ref cellToggle, () => new GUIStyle {
			padding = new RectOffset(0, 22, 0, 0), border = new RectOffset(4, 22, 19, 2), alignment = TextAnchor.MiddleRight,
			normal = {
				background = BGBinaryRuntimeResources.BGCellToggle.Texture,
			},
			onNormal = {
				background = BGBinaryRuntimeResources.BGCellToggleOn.Texture,
			},
		});

		/// <summary>
		/// Same as CellToggle but with the LB off and on textures.
		/// </summary>
		public static GUIStyle CellToggleLB => Get(ref cellToggleLB, () => new GUIStyle {
			padding = new RectOffset(0, 22, 0, 0), border = new RectOffset(4, 22, 19, 2), alignment = TextAnchor.MiddleRight,
			normal = {
				background = BGBinaryRuntimeResources.BGCellToggleLB.Texture,
			},
			onNormal = {
				background = BGBinaryRuntimeResources.BGCellToggleOnLB.Texture,
			},
		});

		/// <summary>
		/// Background-only style with no text settings; the LB variant below differs only in its
		/// texture.
		/// </summary>
		public static GUIStyle ButtonBackground => Get(ref buttonBackground, () => new GUIStyle {
			border = new RectOffset(8, 8, 8, 8), padding = new RectOffset(4, 4, 4, 4),
			normal = {
				background = BGBinaryRuntimeResources.BGButtonBackground.Texture,
			},
		});

		public static GUIStyle ButtonBackgroundLB => Get(ref buttonBackgroundLB, () => new GUIStyle {
			border = new RectOffset(8, 8, 8, 8), padding = new RectOffset(4, 4, 4, 4),
			normal = {
				background = BGBinaryRuntimeResources.BGButtonBackgroundLB.Texture,
			},
		});

		/// <summary>
		/// The tall top border of 16 keeps the upper part of the texture unscaled. The table's
		/// delete column draws this over an empty cell rect.
		/// </summary>
		public static GUIStyle ButtonDelete => Get(ref buttonDelete, () => new GUIStyle {
			border = new RectOffset(2, 2, 16, 4),
			normal = {
				background = BGBinaryRuntimeResources.BGButtonDelete.Texture,
			},
			active = {
				background = BGBinaryRuntimeResources.BGButtonDeletePressed.Texture,
			},
		});

		/// <summary>
		/// The fixed 22x22 size matches the 22-pixel-wide rect that BGRuntimeTable gives the add
		/// button over its first header.
		/// </summary>
		public static GUIStyle ButtonAdd => Get(ref buttonAdd, () => new GUIStyle {
			border = new RectOffset(4, 4, 4, 4), fixedWidth = 22, fixedHeight = 22,
			normal = {
				background = BGBinaryRuntimeResources.BGButtonAdd.Texture,
			},
			active = {
				background = BGBinaryRuntimeResources.BGButtonAddPressed.Texture,
			},
		});
	}
}
