// Stand-in for the engine (Unity is the host and is not rebuilt here): a one-pass automatic layout in
// screen coordinates. Groups are vertical unless horizontal; a control's size comes from its
// Width/Height options, else its style's fixed size, else its content. Scroll views without a size
// fill the room left in their area and show their body offset by the scroll position.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class GUILayoutEngine
    {
        /// <summary>The focused text control's text is replaced by the next typed character.</summary>
        internal static bool SelectAll;

        internal const float TitleHeight = 18;
        private const float MinTextWidth = 60;

        private class Group
        {
            public bool Horizontal;
            public float X, Y, CX, CY, MaxX, MaxY;
            public Rect Space;
            public Rect Clip;
            public GUILayoutOption[] Options;
            public Rect View;
            public Vector2 Position;
            public int ScrollId;
        }

        private static readonly Stack<Group> Groups = new Stack<Group>();
        private static readonly Dictionary<string, int> Names = new Dictionary<string, int>();
        private static readonly Dictionary<int, Vector2> PendingScroll = new Dictionary<int, Vector2>();
        private static int idBase, idCounter, scrollCounter;
        private static string nextName;
        private static bool focusNext;
        private static int windowDepth;
        internal static Rect LastRect;

        private static Group Top => Groups.Peek();

        internal static void BeginPass(Rect area, int surfaceIdBase)
        {
            Groups.Clear();
            Names.Clear();
            nextName = null;
            idBase = surfaceIdBase;
            idCounter = scrollCounter = windowDepth = 0;
            LastRect = default;
            GUI.enabled = true;
            GUI.color = Color.white;
            Groups.Push(NewGroup(area.x, area.y, false, area, area, null));
        }

        private static Group NewGroup(float x, float y, bool horizontal, Rect space, Rect clip, GUILayoutOption[] options) =>
            new Group {X = x, Y = y, CX = x, CY = y, MaxX = x, MaxY = y, Horizontal = horizontal, Space = space, Clip = clip, Options = options};

        private static Rect Intersect(Rect a, Rect b)
        {
            float x = Math.Max(a.x, b.x), y = Math.Max(a.y, b.y);
            return new Rect(x, y, Math.Max(0, Math.Min(a.xMax, b.xMax) - x), Math.Max(0, Math.Min(a.yMax, b.yMax) - y));
        }

        internal static Rect Place(float width, float height)
        {
            var g = Top;
            var rect = new Rect(g.CX, g.CY, width, height);
            if (g.Horizontal) g.CX += width; else g.CY += height;
            g.MaxX = Math.Max(g.MaxX, rect.xMax);
            g.MaxY = Math.Max(g.MaxY, rect.yMax);
            return LastRect = rect;
        }

        internal static void Space(float pixels)
        {
            var g = Top;
            if (g.Horizontal) g.MaxX = Math.Max(g.MaxX, g.CX += pixels);
            else g.MaxY = Math.Max(g.MaxY, g.CY += pixels);
        }

        internal static Rect ControlRect(GUIContent content, GUIStyle style, GUILayoutOption[] options, float minWidth = 0)
        {
            var size = (style ?? GUIStyle.none).CalcSize(content);
            return Place(GUILayoutOption.Find(options, GUILayoutOption.Kind.Width) ?? Math.Max(size.x, minWidth),
                GUILayoutOption.Find(options, GUILayoutOption.Kind.Height) ?? size.y);
        }

        internal static void BeginGroup(bool horizontal, GUILayoutOption[] options)
        {
            var parent = Top;
            Groups.Push(NewGroup(parent.CX, parent.CY, horizontal, parent.Space, parent.Clip, options));
        }

        internal static void EndGroup()
        {
            var g = Groups.Pop();
            Place(GUILayoutOption.Find(g.Options, GUILayoutOption.Kind.Width) ?? g.MaxX - g.X,
                GUILayoutOption.Find(g.Options, GUILayoutOption.Kind.Height) ?? g.MaxY - g.Y);
        }

        internal static void BeginArea(Rect rect) => Groups.Push(NewGroup(rect.x, rect.y, false, rect, Intersect(rect, Top.Clip), null));

        internal static void EndArea() => Groups.Pop();

        internal static Vector2 BeginScroll(Vector2 position, GUILayoutOption[] options)
        {
            var parent = Top;
            var scrollId = idBase + ++scrollCounter;
            if (PendingScroll.TryGetValue(scrollId, out var pending))
            {
                PendingScroll.Remove(scrollId);
                position = pending;
            }

            var view = new Rect(parent.CX, parent.CY,
                GUILayoutOption.Find(options, GUILayoutOption.Kind.Width) ?? Math.Max(0, parent.Space.xMax - parent.CX),
                GUILayoutOption.Find(options, GUILayoutOption.Kind.Height) ?? Math.Max(0, parent.Space.yMax - parent.CY));
            var g = NewGroup(view.x - position.x, view.y - position.y, false, view, Intersect(view, parent.Clip), options);
            g.View = view;
            g.Position = position;
            g.ScrollId = scrollId;
            Groups.Push(g);
            return position;
        }

        /// <summary>The view takes its content's size up to the room it has; the wheel over it scrolls.</summary>
        internal static void EndScroll()
        {
            var g = Groups.Pop();
            float contentWidth = g.MaxX - g.X, contentHeight = g.MaxY - g.Y;
            var rect = Place(GUILayoutOption.Find(g.Options, GUILayoutOption.Kind.Width) ?? Math.Min(contentWidth, g.View.width),
                GUILayoutOption.Find(g.Options, GUILayoutOption.Kind.Height) ?? Math.Min(contentHeight, g.View.height));
            var e = Event.current;
            if (e.type != EventType.ScrollWheel || !rect.Contains(e.mousePosition)) return;
            var x = Mathf.Clamp(g.Position.x + e.delta.x, 0, Math.Max(0, contentWidth - rect.width));
            var y = Mathf.Clamp(g.Position.y + e.delta.y, 0, Math.Max(0, contentHeight - rect.height));
            if (x == g.Position.x && y == g.Position.y) return;
            PendingScroll[g.ScrollId] = new Vector2(x, y);
            e.Use();
        }

        /// <summary>Lays the function out under a title; the window grows to fit and takes the clicks inside it.</summary>
        internal static Rect Window(int id, Rect rect, GUI.WindowFunction func, string title)
        {
            // The window function runs right here, inside the caller's pass, whereas Unity calls
            // window functions after the rest of OnGUI has run.
            var entry = Draw("window", rect, title);
            var screen = Groups.Last().Clip;
            var g = NewGroup(rect.x, rect.y + TitleHeight, false, new Rect(rect.x, rect.y + TitleHeight, rect.width, rect.height - TitleHeight), screen, null);
            Groups.Push(g);
            windowDepth++;
            func(id);
            windowDepth--;
            Groups.Pop();
            var result = new Rect(rect.x, rect.y, Math.Max(rect.width, g.MaxX - rect.x), Math.Max(rect.height, g.MaxY - rect.y));
            if (entry != null) entry.Rect = result;
            var e = Event.current;
            if (e.type != EventType.Layout && e.type != EventType.Repaint && e.type != EventType.Used && result.Contains(e.mousePosition)) e.Use();
            return result;
        }

        internal static int NextId()
        {
            var id = idBase + ++idCounter;
            if (nextName != null) Names[nextName] = id;
            nextName = null;
            return id;
        }

        internal static void SetNextControlName(string name) => nextName = name;

        internal static void FocusControl(string name)
        {
            if (name == null || !Names.TryGetValue(name, out var id)) return;
            GUIUtility.keyboardControl = id;
            SelectAll = true;
        }

        /// <summary>Recorded only on Repaint, and only when it is visible.</summary>
        internal static EngineHost.Drawn Draw(string kind, Rect rect, string text, Texture image = null, bool? on = null, bool focused = false)
        {
            if (Event.current.type != EventType.Repaint) return null;
            var clip = Top.Clip;
            if (rect.xMax <= clip.x || rect.x >= clip.xMax || rect.yMax <= clip.y || rect.y >= clip.yMax) return null;
            var drawn = new EngineHost.Drawn {Kind = kind, Rect = rect, Text = text ?? "", Image = image, On = on, Disabled = !GUI.enabled, Focused = focused, InWindow = windowDepth > 0};
            EngineHost.Frame.Add(drawn);
            return drawn;
        }

        internal static bool MouseDownIn(Rect rect)
        {
            var e = Event.current;
            return e.type == EventType.MouseDown && GUI.enabled && rect.Contains(e.mousePosition) && Top.Clip.Contains(e.mousePosition);
        }

        internal static bool Clicked(Rect rect)
        {
            if (!MouseDownIn(rect)) return false;
            Event.current.Use();
            return true;
        }

        internal static bool Button(Rect rect, GUIContent content, GUIStyle style)
        {
            NextId();
            var image = content.image ?? (string.IsNullOrEmpty(content.text) ? style?.normal.background : null);
            Draw("button", rect, content.text, image);
            // A button reports its click on mouse down, whereas a Unity button reports it on mouse
            // up over the control after a press inside it.
            return Clicked(rect);
        }

        internal static bool Toggle(Rect rect, bool value, string text)
        {
            NextId();
            Draw("toggle", rect, text, null, value);
            return Clicked(rect) ? !value : value;
        }

        /// <summary>
        /// A click gives the keyboard (and selects the text); typed characters and Backspace edit it;
        /// Tab gives the keyboard to the next text control (to the first when none has it).
        /// </summary>
        internal static string TextField(string text, GUIStyle style, GUILayoutOption[] options, string kind)
        {
            text = text ?? "";
            var rect = ControlRect(new GUIContent(text), style, options, MinTextWidth);
            var id = NextId();
            if (focusNext)
            {
                focusNext = false;
                GUIUtility.keyboardControl = id;
                SelectAll = true;
            }

            Draw(kind, rect, text, null, null, GUIUtility.keyboardControl == id);
            if (Clicked(rect))
            {
                GUIUtility.keyboardControl = id;
                SelectAll = true;
                return text;
            }

            var e = Event.current;
            if (e.type == EventType.KeyDown && e.keyCode == KeyCode.Tab && GUIUtility.keyboardControl == 0)
            {
                GUIUtility.keyboardControl = id;
                e.Use();
            }

            if (e.type != EventType.KeyDown || GUIUtility.keyboardControl != id || !GUI.enabled) return text;
            // Only typing at the end of the text and Backspace edit it; there is no cursor, arrow
            // keys, Delete, selection range or clipboard as in Unity's text fields.
            if (e.keyCode == KeyCode.Tab) focusNext = true;
            else if (e.keyCode == KeyCode.Backspace) text = SelectAll || text.Length == 0 ? "" : text.Substring(0, text.Length - 1);
            else if (e.character != 0 && !char.IsControl(e.character)) text = (SelectAll ? "" : text) + e.character;
            else return text;
            SelectAll = false;
            e.Use();
            return text;
        }

        internal static float Slider(float value, float left, float right, GUILayoutOption[] options)
        {
            var rect = ControlRect(new GUIContent(""), GUI.skin.horizontalSlider, options, 100);
            var id = NextId();
            Draw("slider", rect, value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            var e = Event.current;
            if (MouseDownIn(rect)) GUIUtility.hotControl = id;
            else if (e.type == EventType.MouseUp && GUIUtility.hotControl == id) GUIUtility.hotControl = 0;
            if (GUIUtility.hotControl != id || e.type != EventType.MouseDown && e.type != EventType.MouseDrag) return value;
            e.Use();
            return left + Mathf.Clamp((e.mousePosition.x - rect.x) / Math.Max(1, rect.width), 0, 1) * (right - left);
        }
    }
}
