/*
 * Edits scalar fields (decimal, double, float, int, long, string and multi-line text) through a
 * popup opened from the cell's button. Each Popup method turns the current value into text once,
 * when the popup opens. The draw callback edits that text in a local captured by the closure. A
 * second callback parses the text and calls the setter. Numeric types parse with TryParse, so text
 * that does not parse leaves the field untouched. The double, float, int and long Popup methods
 * are also used by the nullable-field managers.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGFieldManager(FieldType = typeof(BGFieldDecimal))]
    public class BGRuntimeFieldManagerDecimal : BGRuntimeFieldManagerWithButton<BGFieldDecimal>
    {
        protected override void OnClick(BGFieldDecimal field, int entityIndex, BGFieldCellContext context)
        {
            // Decimal passes a getter instead of a value, but Popup calls it only once, when the
            // popup opens.
            Popup(() => field[entityIndex], i => field[entityIndex] = i, context);
        }

        public static void Popup(Func<decimal> getter, Action<decimal> setter, BGFieldCellContext context)
        {
            // ToString and TryParse both use the current culture, so the text round-trips within
            // one culture. For example, 0.1m shows as "0.1" where '.' is the separator.
            var newValue = getter().ToString();
            // Created outside the draw callback, so the same instance is reused on every draw of
            // the popup. Start and End bracket the text field.
            var transferFocus = new BGTransferFocus(true);
            BGRuntimeDatabaseEditor.Popup(200, 40, "Set value", () =>
            {
                var textFieldStyle = context.DefaultPopupControlStyle;
                transferFocus.Start();
                TextField(ref newValue, textFieldStyle);
                transferFocus.End();
                return false;
            }, () =>
            {
                decimal value;
                // A parse failure, such as "abc" or an empty box, skips the setter.
                if (decimal.TryParse(newValue, out value)) setter(value);
            });
        }
    }

    [BGFieldManager(FieldType = typeof(BGFieldDouble))]
    public class BGRuntimeFieldManagerDouble : BGRuntimeFieldManagerWithButton<BGFieldDouble>
    {
        protected override void OnClick(BGFieldDouble field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], i => field[entityIndex] = i, context);
        }

        public static void Popup(double val, Action<double> setter, BGFieldCellContext context)
        {
            var newValue = val.ToString();
            var transferFocus = new BGTransferFocus(true);
            BGRuntimeDatabaseEditor.Popup(200, 40, "Set value", () =>
            {
                var textFieldStyle = context.DefaultPopupControlStyle;
                transferFocus.Start();
                TextField(ref newValue, textFieldStyle);
                transferFocus.End();
                return false;
            }, () =>
            {
                double value;
                // Same rule as for decimal: the setter runs only when the text parses as a double.
                if (double.TryParse(newValue, out value)) setter(value);
            });
        }
    }

    [BGFieldManager(FieldType = typeof(BGFieldFloat))]
    public class BGRuntimeFieldManagerFloat : BGRuntimeFieldManagerWithButton<BGFieldFloat>
    {
        protected override void OnClick(BGFieldFloat field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], i => field[entityIndex] = i, context);
        }

        public static void Popup(float val, Action<float> setter, BGFieldCellContext context)
        {
            var newValue = val.ToString();
            var transferFocus = new BGTransferFocus(true);
            BGRuntimeDatabaseEditor.Popup(200, 40, "Set value", () =>
            {
                transferFocus.Start();
                TextField(ref newValue, context.DefaultPopupControlStyle);
                transferFocus.End();
                return false;
            }, () =>
            {
                float value;
                // Text such as "1e3" parses to 1000, while "x" is dropped without calling the
                // setter.
                if (float.TryParse(newValue, out value)) setter(value);
            });
        }
    }

    [BGFieldManager(FieldType = typeof(BGFieldInt))]
    public class BGRuntimeFieldManagerInt : BGRuntimeFieldManagerWithButton<BGFieldInt>
    {
        protected override void OnClick(BGFieldInt field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], i => field[entityIndex] = i, context);
        }

        public static void Popup(int val, Action<int> setter, BGFieldCellContext context)
        {
            var newValue = val.ToString();
            var transferFocus = new BGTransferFocus(true);
            BGRuntimeDatabaseEditor.Popup(200, 40, "Set value", () =>
            {
                transferFocus.Start();
                TextField(ref newValue, context.DefaultPopupControlStyle);
                transferFocus.End();
                return false;
            }, () =>
            {
                int value;
                // An out-of-range value such as "3000000000" fails int.TryParse and is dropped.
                // The long popup accepts it.
                if (int.TryParse(newValue, out value)) setter(value);
            });
        }
    }

    [BGFieldManager(FieldType = typeof(BGFieldLong))]
    public class BGRuntimeFieldManagerLong : BGRuntimeFieldManagerWithButton<BGFieldLong>
    {
        protected override void OnClick(BGFieldLong field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], i => field[entityIndex] = i, context);
        }

        public static void Popup(long val, Action<long> setter, BGFieldCellContext context)
        {
            var newValue = val.ToString();
            var transferFocus = new BGTransferFocus(true);
            BGRuntimeDatabaseEditor.Popup(200, 40, "Set value", () =>
            {
                transferFocus.Start();
                TextField(ref newValue, context.DefaultPopupControlStyle);
                transferFocus.End();
                return false;
            }, () =>
            {
                long value;
                // long.TryParse rejects fractional text such as "2.5", leaving the value
                // unchanged.
                if (long.TryParse(newValue, out value)) setter(value);
            });
        }
    }

    /// <summary>
    /// Entity names are edited with the string popup, inherited unchanged.
    /// </summary>
    [BGFieldManager(FieldType = typeof(BGFieldEntityName))]
    public class BGRuntimeFieldManagerName : BGRuntimeFieldManagerString
    {
        //nothing to do here
    }

    [BGFieldManager(FieldType = typeof(BGFieldString))]
    public class BGRuntimeFieldManagerString : BGRuntimeFieldManagerWithButton<BGFieldString>
    {
        protected override void OnClick(BGFieldString field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], i => field[entityIndex] = i, context);
        }

        public static void Popup(string val, Action<string> setter, BGFieldCellContext context)
        {
            // A null value shows as an empty box. Because the setter always receives the text,
            // applying the popup on a null field stores "" rather than null.
            var newValue = val ?? "";
            var transferFocus = new BGTransferFocus(true);
            BGRuntimeDatabaseEditor.Popup(200, 40, "Set value", () =>
            {
                transferFocus.Start();
                TextField(ref newValue, context.DefaultPopupControlStyle);
                transferFocus.End();
                return false;
            }, () => { setter(newValue); });
        }
    }

    [BGFieldManager(FieldType = typeof(BGFieldText))]
    public class BGRuntimeFieldManagerText : BGRuntimeFieldManagerWithButton<BGFieldText>
    {
        protected override void OnClick(BGFieldText field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], i => field[entityIndex] = i, context);
        }

        public static void Popup(string val, Action<string> setter, BGFieldCellContext context)
        {
            var newValue = val ?? "";
            var transferFocus = new BGTransferFocus(true);
            var scrollPos = Vector2.zero;
            // A larger popup: a 320x200 scroll view, with both scrollbars always shown by the two
            // true arguments, holds a text area that expands to fill it.
            BGRuntimeDatabaseEditor.Popup(340, 240, "Set value", () =>
            {
                // scrollPos is captured by the closure, so the scroll position persists between
                // draws.
                scrollPos = GUILayout.BeginScrollView(scrollPos, true, true, GUILayout.Width(320), GUILayout.Height(200));
                transferFocus.Start();

                // The text area passes the edited text back each draw. Any text, including line
                // breaks, is later handed to the setter unchanged.
                newValue = GUILayout.TextArea(newValue, GUI.skin.textArea, GUILayout.ExpandWidth(true),
                    GUILayout.ExpandHeight(true));

                transferFocus.End();

                GUILayout.EndScrollView();
                return false;
            }, () => { setter(newValue); });
        }
    }
}
