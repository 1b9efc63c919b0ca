/*
 * Draws a Color field cell as a button filled with a swatch of its value and, on click, opens a
 * popup with four sliders to edit it. ButtonGui reads the entity's color and hands it to
 * DrawColor, which draws an empty button and paints the color over its inner area through
 * DrawTexture. OnClick passes the current value and a setter that writes back to the field at that
 * entity index into Popup. The popup keeps the edited channels in captured locals and writes them
 * through the setter only when Ok is pressed.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [BGRuntimeFieldManager.BGFieldManagerAttribute(FieldType = typeof(BGFieldColor))]
    public class BGRuntimeFieldManagerColor : BGRuntimeFieldManagerWithButton<BGFieldColor>
    {
        protected override bool ButtonGui(BGFieldCellContext context)
        {
            // Reads the value by the entity's index; the cast matches the field type that the
            // manager attribute binds this class to.
            var color = ((BGFieldColor) context.field)[context.entity.Index];
            return DrawColor(context, color);
        }

        public static bool DrawColor(BGFieldCellContext context, Color color)
        {
            //draw button itself
            var result = GUILayout.Button("", context.last ? BGRuntimeStyle.CellButton : BGRuntimeStyle.CellButtonLB, context.options);

            //color
            var rect = GUILayoutUtility.GetLastRect();
            // The swatch is inset 2 pixels on each side, so a 100x20 button gets a 96x16 swatch at
            // (x+2, y+2) and the button border stays visible.
            DrawTexture(color, new Rect(rect.x + 2, rect.y + 2, rect.width - 4, rect.height - 4));

            return result;
        }

        private static void DrawTexture(Color color, Rect rect)
        {
            // Painting is done only in repaint events; layout and input passes skip it.
            if (!BGRuntimeUtility.EventIsRepaint) return;

            // GUI.color tints everything drawn after it, so the old value is restored right after
            // drawing to keep later controls untinted.
            var savedColor = GUI.color;

            GUI.color = color;
            // A white texture multiplied by the tint shows the chosen color, alpha included.
            GUI.DrawTexture(rect, Texture2D.whiteTexture);
            GUI.color = savedColor;
        }

        protected override void OnClick(BGFieldColor field, int entityIndex, BGFieldCellContext context)
        {
            Popup(field[entityIndex], f =>
            {
                field[entityIndex] = f;
            }, context);
        }

        public static void Popup(Color val, Action<Color> setter, BGFieldCellContext context)
        {
            // The popup delegate captures these locals, so each GUI pass reads and updates the
            // same variables and slider edits persist between frames without touching the field.
            var r = val.r;
            var g = val.g;
            var b = val.b;
            var a = val.a;
            BGRuntimeDatabaseEditor.Popup(300, 200, "Set value", () =>
                {
                    var control = context.DefaultPopupControlStyle;
                    var label = context.DefaultPopupLabelStyle;

                    BGRuntimeUtility.Horizontal(() =>
                    {
                        Label("Color", label);

                        // Reserves at least 22x22 pixels that stretch to fill the row, then
                        // previews the color being edited.
                        var rect = GUILayoutUtility.GetRect(22, 22, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true));
                        DrawTexture(new Color(r, g, b, a), new Rect(rect.x + 2, rect.y + 2, rect.width - 4, rect.height - 4));
                    });

                    BGRuntimeUtility.Horizontal(() =>
                    {
                        Label("r", label);
                        // The 0 to 1 range matches Unity's float color channels.
                        r = GUILayout.HorizontalSlider(r, 0, 1);
                    });
                    BGRuntimeUtility.Horizontal(() =>
                    {
                        Label("g", label);
                        g = GUILayout.HorizontalSlider(g, 0, 1);
                    });
                    BGRuntimeUtility.Horizontal(() =>
                    {
                        Label("b", label);
                        b = GUILayout.HorizontalSlider(b, 0, 1);
                    });
                    BGRuntimeUtility.Horizontal(() =>
                    {
                        Label("a", label);
                        a = GUILayout.HorizontalSlider(a, 0, 1);
                    });
                    // Starts false on every pass and turns true only in a pass where a button is
                    // clicked; that is what the delegate returns.
                    var exit = false;
                    BGRuntimeUtility.Horizontal(() =>
                    {
                        // Cancel ends the popup without calling the setter, so the slider edits
                        // are discarded.
                        if (GUILayout.Button("Cancel"))
                        {
                            exit = true;
                        }

                        if (GUILayout.Button("Ok"))
                        {
                            // Ok is the only path that writes back, building a new Color from the
                            // four channels.
                            setter(new Color(r, g, b, a));
                            exit = true;
                        }
                    }
                    );
                    return exit;
                }
            );
        }
    }
}
