/*
 * Draws the row for adding a new element to list fields of Quaternion, string, Vector2, Vector3
 * and Vector4. Each manager keeps the text of its input boxes in string fields, so the typed text
 * lasts across the repeated immediate-mode GUI calls that redraw the row. When Add is clicked and
 * every component parses as a float, the manager reads the entity's current list, appends one
 * element and passes the list to SetValue. The string manager skips parsing and appends the raw
 * text. The typed text is not cleared after adding, so each further click appends the same element
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGFieldManager(FieldType = typeof(BGFieldListQuaternion))]
    public class BGRuntimeFieldManagerListQuaternion : BGRuntimeFieldManagerListA<BGFieldListQuaternion>
    {
        /// <summary>
        /// Component texts stay null until the user types in them. float.TryParse returns false for
        /// null, so Add does nothing until all four boxes hold a number.
        /// </summary>
        private string newX;
        private string newY;
        private string newZ;
        private string newW;

        protected override void AddPanel(BGFieldListQuaternion field, int entityIndex, BGFieldCellContext context)
        {
            var labelStyle = context.DefaultPopupLabelStyle;
            var controlStyle = context.DefaultPopupControlStyle;
            BGRuntimeUtility.Horizontal(() =>
            {
                Label("x", labelStyle);
                TextField(ref newX, controlStyle);

                Label("y", labelStyle);
                TextField(ref newY, controlStyle);

                Label("z", labelStyle);
                TextField(ref newZ, controlStyle);

                Label("w", labelStyle);
                TextField(ref newW, controlStyle);

                float xFloat;
                float yFloat;
                float zFloat;
                float wFloat;

                // The && chain short-circuits, so parsing runs only on the frame the button
                // reports a click. A box that fails to parse stops the chain and nothing is added,
                // with no message shown. This covers an empty box, or "1,5" in a culture that uses
                // '.'. Parsing uses the current culture.
                if (GUILayout.Button("Add", context.DefaultPopupButtonStyle) &&
                    float.TryParse(newX, out xFloat) && float.TryParse(newY, out yFloat) &&
                    float.TryParse(newZ, out zFloat) && float.TryParse(newW, out wFloat))
                {
                    // A missing value, or one that is not a List<Quaternion>, is replaced by a new
                    // empty list. So the first Add on an empty cell gives a one-element list.
                    var value = field.GetValue(entityIndex) as List<Quaternion>;
                    if (value == null) value = new List<Quaternion>();
                    // Components are stored exactly as typed and nothing here normalizes them:
                    // x=1, y=1, z=0, w=0 is kept with a length of about 1.41.
                    value.Add(new Quaternion(xFloat, yFloat, zFloat, wFloat));
                    // The list is always written back through SetValue, whether it is the existing
                    // list changed in place or the newly created one.
                    field.SetValue(entityIndex, value);
                }
            });
        }
    }

    [BGFieldManager(FieldType = typeof(BGFieldListString))]
    public class BGRuntimeFieldManagerListString : BGRuntimeFieldManagerListA<BGFieldListString>
    {
        /// <summary>
        /// Text of the single input box. It is never parsed or cleared after Add, so the same
        /// string can be appended repeatedly.
        /// </summary>
        private string newValue;

        protected override void AddPanel(BGFieldListString field, int entityIndex, BGFieldCellContext context)
        {
            BGRuntimeUtility.Horizontal(() =>
            {
                newValue = GUILayout.TextField(newValue, context.DefaultPopupControlStyle);

                // Any text is accepted, including an empty string, and there is no check for
                // duplicates.
                if (GUILayout.Button("Add", context.DefaultPopupButtonStyle))
                {
                    var value = field.GetValue(entityIndex) as List<string>;
                    if (value == null) value = new List<string>();
                    value.Add(newValue);
                    field.SetValue(entityIndex, value);
                }
            });
        }
    }

    [BGFieldManager(FieldType = typeof(BGFieldListVector2))]
    public class BGRuntimeFieldManagerListVector2 : BGRuntimeFieldManagerListA<BGFieldListVector2>
    {
        /// <summary>
        /// X and Y texts kept between GUI calls, since locals would reset on every redraw.
        /// </summary>
        private string newX;
        private string newY;

        protected override void AddPanel(BGFieldListVector2 field, int entityIndex, BGFieldCellContext context)
        {
            var labelStyle = context.DefaultPopupLabelStyle;
            var controlStyle = context.DefaultPopupControlStyle;
            BGRuntimeUtility.Horizontal(() =>
            {
                Label("x", labelStyle);
                TextField(ref newX, controlStyle);

                Label("y", labelStyle);
                TextField(ref newY, controlStyle);

                float xFloat;
                float yFloat;

                // Same click-then-parse rule as the other managers. Typing "2" and "-0.5" and
                // clicking Add appends (2, -0.5).
                if (GUILayout.Button("Add", context.DefaultPopupButtonStyle) && float.TryParse(newX, out xFloat) &&
                    float.TryParse(newY, out yFloat))
                {
                    var value = field.GetValue(entityIndex) as List<Vector2>;
                    if (value == null) value = new List<Vector2>();
                    value.Add(new Vector2(xFloat, yFloat));
                    field.SetValue(entityIndex, value);
                }
            });
        }
    }

    [BGFieldManager(FieldType = typeof(BGFieldListVector3))]
    public class BGRuntimeFieldManagerListVector3 : BGRuntimeFieldManagerListA<BGFieldListVector3>
    {
        /// <summary>
        /// X, Y and Z texts kept between GUI calls.
        /// </summary>
        private string newX;
        private string newY;
        private string newZ;

        protected override void AddPanel(BGFieldListVector3 field, int entityIndex, BGFieldCellContext context)
        {
            var labelStyle = context.DefaultPopupLabelStyle;
            var controlStyle = context.DefaultPopupControlStyle;
            BGRuntimeUtility.Horizontal(() =>
            {
                Label("x", labelStyle);
                TextField(ref newX, controlStyle);

                Label("y", labelStyle);
                TextField(ref newY, controlStyle);

                Label("z", labelStyle);
                TextField(ref newZ, controlStyle);

                float xFloat;
                float yFloat;
                float zFloat;

                // All three boxes must parse. If the Z box is empty, the click adds nothing even
                // when X and Y are valid.
                if (GUILayout.Button("Add", context.DefaultPopupButtonStyle) && float.TryParse(newX, out xFloat) &&
                    float.TryParse(newY, out yFloat) && float.TryParse(newZ, out zFloat))
                {
                    var value = field.GetValue(entityIndex) as List<Vector3>;
                    if (value == null) value = new List<Vector3>();
                    value.Add(new Vector3(xFloat, yFloat, zFloat));
                    field.SetValue(entityIndex, value);
                }
            });
        }
    }

    [BGFieldManager(FieldType = typeof(BGFieldListVector4))]
    public class BGRuntimeFieldManagerListVector4 : BGRuntimeFieldManagerListA<BGFieldListVector4>
    {
        /// <summary>
        /// X, Y, Z and W texts kept between GUI calls.
        /// </summary>
        private string newX;
        private string newY;
        private string newZ;
        private string newW;

        protected override void AddPanel(BGFieldListVector4 field, int entityIndex, BGFieldCellContext context)
        {
            var labelStyle = context.DefaultPopupLabelStyle;
            var controlStyle = context.DefaultPopupControlStyle;
            BGRuntimeUtility.Horizontal(() =>
            {
                Label("x", labelStyle);
                TextField(ref newX, controlStyle);

                Label("y", labelStyle);
                TextField(ref newY, controlStyle);

                Label("z", labelStyle);
                TextField(ref newZ, controlStyle);

                Label("w", labelStyle);
                TextField(ref newW, controlStyle);

                float xFloat;
                float yFloat;
                float zFloat;
                float wFloat;

                if (GUILayout.Button("Add", context.DefaultPopupButtonStyle) &&
                    float.TryParse(newX, out xFloat) && float.TryParse(newY, out yFloat) &&
                    float.TryParse(newZ, out zFloat) && float.TryParse(newW, out wFloat))
                {
                    // Same null-or-wrong-type fallback as the other managers: the first Add on an
                    // empty cell creates a one-element list.
                    var value = field.GetValue(entityIndex) as List<Vector4>;
                    if (value == null) value = new List<Vector4>();
                    value.Add(new Vector4(xFloat, yFloat, zFloat, wFloat));
                    field.SetValue(entityIndex, value);
                }
            });
        }
    }
}
