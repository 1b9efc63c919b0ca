/*
 * Edits nullable color, quaternion and vector cells of the runtime table. Each class is bound to
 * its field type by the attribute and overrides EditValue of BGRuntimeFieldManagerNullable. Each
 * reads the present value through Value and draws it: the color as a swatch, the others as a
 * button showing the value's text. A click opens the matching non-nullable manager's Popup. The
 * pop-up's callback writes the picked value into the same field and entity index, where the
 * indexer stores it as a T? holding a value.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	[BGRuntimeFieldManager.BGFieldManager(FieldType = typeof(BGFieldColorNullable))]
	public class BGRuntimeFieldManagerColorNullable : BGRuntimeFieldManagerNullable<Color>
	{
		/// <summary>
		/// Only reached with a value present, so reading Value is expected to succeed here.
		/// </summary>
		protected override void EditValue(BGFieldCachedStructNullableA<Color> field, int entityIndex, GUILayoutOption[] options, BGFieldCellContext context)
		{
			var color = field[entityIndex].Value;
			// DrawColor gets a fresh context holding only the layout options; true means the
			// swatch was clicked.
			if (!BGRuntimeFieldManagerColor.DrawColor(new BGFieldCellContext() {options = options}, color)) return;
			// The lambda captures field and entityIndex, so whenever the pop-up applies a color it
			// lands in this row of this field.
			BGRuntimeFieldManagerColor.Popup(color, d => field[entityIndex] = d, context);
		}
	}
	
	[BGRuntimeFieldManager.BGFieldManager(FieldType = typeof(BGFieldQuaternionNullable))]
	public class BGRuntimeFieldManagerQuaternionNullable : BGRuntimeFieldManagerNullable<Quaternion>
	{
		/// <summary>
		/// Like the color editor, this reads Value, which throws InvalidOperationException if the
		/// row holds null, so it relies on being called only for present values.
		/// </summary>
		protected override void EditValue(BGFieldCachedStructNullableA<Quaternion> field, int entityIndex, GUILayoutOption[] options, BGFieldCellContext context)
		{
			// Text of the non-null value; the pop-up then edits a copy and writes it back through
			// the setter.
			if (!GUILayout.Button(field[entityIndex].Value.ToString(), BGRuntimeStyle.CellButtonLB, options))
				return;
			// The pop-up starts from the value read at the click; its result goes back through the
			// indexer as a Quaternion? that has a value.
			BGRuntimeFieldManagerQuaternion.Popup(field[entityIndex].Value, d => field[entityIndex] = d, context);
		}
	}
	
	[BGRuntimeFieldManager.BGFieldManager(FieldType = typeof(BGFieldVector2Nullable))]
	public class BGRuntimeFieldManagerVector2Nullable : BGRuntimeFieldManagerNullable<Vector2>
	{
		protected override void EditValue(BGFieldCachedStructNullableA<Vector2> field, int entityIndex, GUILayoutOption[] options, BGFieldCellContext context)
		{
			// The button's label is Vector2.ToString of the present value; the click alone opens
			// the editor, and the label itself is never parsed back.
			if (!GUILayout.Button(field[entityIndex].Value.ToString(), BGRuntimeStyle.CellButtonLB, options))
				return;
			BGRuntimeFieldManagerVector2.Popup(field[entityIndex].Value, d => field[entityIndex] = d, context);
		}
	}
	
	[BGRuntimeFieldManager.BGFieldManager(FieldType = typeof(BGFieldVector3Nullable))]
	public class BGRuntimeFieldManagerVector3Nullable : BGRuntimeFieldManagerNullable<Vector3>
	{
		protected override void EditValue(BGFieldCachedStructNullableA<Vector3> field, int entityIndex, GUILayoutOption[] options, BGFieldCellContext context)
		{
			// Same pattern as the Vector2 editor, with BGRuntimeFieldManagerVector3.Popup doing
			// the editing and the callback writing to this row.
			if (!GUILayout.Button(field[entityIndex].Value.ToString(), BGRuntimeStyle.CellButtonLB, options))
				return;
			BGRuntimeFieldManagerVector3.Popup(field[entityIndex].Value, d => field[entityIndex] = d, context);
		}
	}
	
	[BGRuntimeFieldManager.BGFieldManager(FieldType = typeof(BGFieldVector4Nullable))]
	public class BGRuntimeFieldManagerVector4Nullable : BGRuntimeFieldManagerNullable<Vector4>
	{
		protected override void EditValue(BGFieldCachedStructNullableA<Vector4> field, int entityIndex, GUILayoutOption[] options, BGFieldCellContext context)
		{
			// Value is read twice, once for the label and once for the pop-up, both from the same
			// row in the same call.
			if (!GUILayout.Button(field[entityIndex].Value.ToString(), BGRuntimeStyle.CellButtonLB, options))
				return;
			BGRuntimeFieldManagerVector4.Popup(field[entityIndex].Value, d => field[entityIndex] = d, context);
		}
	}
	
}
