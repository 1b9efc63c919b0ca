/*
 * Draws table cells for nullable bool, double, float, int and long fields. The abstract base reads
 * the cell's value. When it is empty, the base shows a single "create" button that stores the
 * type's default. When it is set, the base shows a 22x22 remove button with an icon, followed by a
 * type-specific editor that a subclass supplies through EditValue. The numeric subclasses reuse
 * the Popup methods of the plain scalar managers and write the parsed result into the nullable
 * field. The bool subclass toggles in place.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public abstract class BGRuntimeFieldManagerNullable<T> : BGRuntimeFieldManager where T : struct
    {
        protected abstract void EditValue(BGFieldCachedStructNullableA<T> field, int entityIndex,
            GUILayoutOption[] options, BGFieldCellContext context);

        public override void Edit(BGFieldCellContext context)
        {
            var field = (BGFieldCachedStructNullableA<T>) context.field;

            var value = field[context.entity.Index];

            if (!value.HasValue)
            {
                // The cell style is placed in context.styles[0] before PreProcess. When PreProcess
                // returns true, the button is not drawn here.
                context.styles[0] = context.DefaultButtonCellStyle;

                if (!BGRuntimeEntitiesTableCustomProcessor.PreProcess(context))
                {
                    var create = GUILayout.Button("create", context.styles[0],
                        BGRuntimeUtility.GetOptions(context.width, 22f));
                    BGRuntimeEntitiesTableCustomProcessor.PostProcess(context);
                    if (create)
                    {
                        // new T() is the struct's default, so a new bool cell starts false and a
                        // numeric one starts at 0. ExitGUI then ends the current GUI pass, so the
                        // rest of this event is not drawn with the cell switched to the other
                        // branch.
                        field[context.entity.Index] = new T();
                        GUIUtility.ExitGUI();
                    }
                }
            }
            else
            {
                // The last cell uses ButtonBackground; every other cell uses ButtonBackgroundLB.
                context.styles[0] = context.context.guiCustomization.GetCellStyle(context.last
                    ? BGRuntimeStyle.ButtonBackground
                    : BGRuntimeStyle.ButtonBackgroundLB);
                if (!BGRuntimeEntitiesTableCustomProcessor.PreProcess(context))
                {
                    var remove = GUILayout.Button("", context.styles[0], BGRuntimeUtility.GetOptions(22f, 22f)); //22 x 22
                    // The icon is drawn only on repaint, when GetLastRect gives the button's final
                    // rect. The icon is 10x10, placed at offset (6, 4) inside the 22x22 button.
                    if (BGRuntimeUtility.EventIsRepaint)
                    {
                        var rect = GUILayoutUtility.GetLastRect();
                        GUI.DrawTexture(new Rect(rect.x + 6f, rect.y + 4f, 10f, 10f),
                            BGBinaryRuntimeResources.BGRemoveIcon.Texture);
                    }

                    BGRuntimeEntitiesTableCustomProcessor.PostProcess(context);
                    if (remove)
                    {
                        // Setting null returns the cell to the "create" state, and ExitGUI ends
                        // the pass for the same reason as on create.
                        field[context.entity.Index] = null;
                        GUIUtility.ExitGUI();
                    }

                    // This point is reached only while the value is set, so subclasses can read
                    // .Value. The editor gets the width left after the remove button: a 200-wide
                    // cell leaves 178.
                    EditValue(field, context.entity.Index, BGRuntimeUtility.GetOptions(context.width - 22f, 22f), context);
                }
            }
        }
    }

    [BGFieldManager(FieldType = typeof(BGFieldBoolNullable))]
    public class BGRuntimeFieldManagerBoolNullable : BGRuntimeFieldManagerNullable<bool>
    {
        protected override void EditValue(BGFieldCachedStructNullableA<bool> field, int entityIndex,
            GUILayoutOption[] options, BGFieldCellContext context)
        {
            // Toggle returns the current state on every call, and that state is assigned back each
            // time, even when unchanged.
            field[entityIndex] = GUILayout.Toggle(field[entityIndex].Value, "", BGRuntimeStyle.CellToggleLB, options);
        }
    }

    [BGFieldManager(FieldType = typeof(BGFieldDoubleNullable))]
    public class BGRuntimeFieldManagerDoubleNullable : BGRuntimeFieldManagerNullable<double>
    {
        protected override void EditValue(BGFieldCachedStructNullableA<double> field, int entityIndex,
            GUILayoutOption[] options, BGFieldCellContext context)
        {
            // The button's label is the current value as text. Clicking it opens the plain double
            // popup, whose setter stores the parsed double into the nullable field.
            if (GUILayout.Button(field[entityIndex].Value.ToString(), BGRuntimeStyle.CellButtonLB,
                options))
                BGRuntimeFieldManagerDouble.Popup(field[entityIndex].Value, d => field[entityIndex] = d, context);
        }
    }

    [BGFieldManager(FieldType = typeof(BGFieldFloatNullable))]
    public class BGRuntimeFieldManagerFloatNullable : BGRuntimeFieldManagerNullable<float>
    {
        protected override void EditValue(BGFieldCachedStructNullableA<float> field, int entityIndex,
            GUILayoutOption[] options, BGFieldCellContext context)
        {
            if (GUILayout.Button(field[entityIndex].Value.ToString(), BGRuntimeStyle.CellButtonLB,
                options))
                BGRuntimeFieldManagerFloat.Popup(field[entityIndex].Value, d => field[entityIndex] = d, context);
        }
    }

    [BGFieldManager(FieldType = typeof(BGFieldIntNullable))]
    public class BGRuntimeFieldManagerIntNullable : BGRuntimeFieldManagerNullable<int>
    {
        protected override void EditValue(BGFieldCachedStructNullableA<int> field, int entityIndex,
            GUILayoutOption[] options, BGFieldCellContext context)
        {
            // Uses the int popup, so text that does not parse as an int, such as "1.5", leaves the
            // value unchanged.
            if (GUILayout.Button(field[entityIndex].Value.ToString(), BGRuntimeStyle.CellButtonLB,
                options))
                BGRuntimeFieldManagerInt.Popup(field[entityIndex].Value, d => field[entityIndex] = d, context);
        }
    }

    [BGFieldManager(FieldType = typeof(BGFieldLongNullable))]
    public class BGRuntimeFieldManagerLongNullable : BGRuntimeFieldManagerNullable<long>
    {
        protected override void EditValue(BGFieldCachedStructNullableA<long> field, int entityIndex,
            GUILayoutOption[] options, BGFieldCellContext context)
        {
            // Uses the long popup. Its setter writes the parsed long back into the nullable field
            // only when parsing succeeds.
            if (GUILayout.Button(field[entityIndex].Value.ToString(), BGRuntimeStyle.CellButtonLB,
                options))
                BGRuntimeFieldManagerLong.Popup(field[entityIndex].Value, d => field[entityIndex] = d, context);
        }
    }
}
