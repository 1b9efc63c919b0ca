// Stand-in for the engine (Unity is the host and is not rebuilt here): the immediate-mode GUI's
// events, contents, options and styles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum TextClipping { Overflow, Clip }

    public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }

    public sealed class Event
    {
        public static Event current { get; set; }

        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
        /// <summary>Scroll amount in pixels for ScrollWheel.</summary>
        public Vector2 delta { get; set; }
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public bool control { get; set; }
        public bool shift { get; set; }
        public bool alt { get; set; }
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;

        public void Use() => type = EventType.Used;
    }

    public class GUIContent
    {
        public string text;
        public string tooltip;
        public Texture image;

        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(Texture image) { this.image = image; }
    }

    public sealed class GUILayoutOption
    {
        internal enum Kind { Width, Height, ExpandWidth, ExpandHeight }

        internal readonly Kind kind;
        internal readonly float value;

        internal GUILayoutOption(Kind kind, float value) { this.kind = kind; this.value = value; }

        internal static float? Find(GUILayoutOption[] options, Kind kind) =>
            options?.LastOrDefault(o => o != null && o.kind == kind)?.value;
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    public sealed class GUIStyle
    {
        public const float CharWidth = 7;
        public const float LineHeight = 16;

        /// <summary>
        /// Each read builds a new style here, unlike Unity, which hands back one shared instance,
        /// so a change made to one result is not seen through the next.
        /// </summary>
        public static GUIStyle none => new GUIStyle {name = "none"};

        public string name { get; set; } = "";
        public GUIStyleState normal { get; private set; } = new GUIStyleState();
        public GUIStyleState hover { get; private set; } = new GUIStyleState();
        public GUIStyleState active { get; private set; } = new GUIStyleState();
        public GUIStyleState focused { get; private set; } = new GUIStyleState();
        public GUIStyleState onNormal { get; private set; } = new GUIStyleState();
        public GUIStyleState onHover { get; private set; } = new GUIStyleState();
        public GUIStyleState onActive { get; private set; } = new GUIStyleState();
        public GUIStyleState onFocused { get; private set; } = new GUIStyleState();
        public RectOffset border { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset overflow { get; set; } = new RectOffset();
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public TextClipping clipping { get; set; }
        public ImagePosition imagePosition { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            // The eight states and the four offsets are shared with the source style rather than
            // copied, unlike Unity, where the copy gets its own; setting normal.textColor or
            // padding on a copy here also changes the source style.
            normal = other.normal; hover = other.hover; active = other.active; focused = other.focused;
            onNormal = other.onNormal; onHover = other.onHover; onActive = other.onActive; onFocused = other.onFocused;
            border = other.border; margin = other.margin; padding = other.padding; overflow = other.overflow;
            font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
            wordWrap = other.wordWrap; richText = other.richText; clipping = other.clipping; imagePosition = other.imagePosition;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
        }

        /// <summary>A style of the current skin by name, as the engine resolves a string.</summary>
        public static implicit operator GUIStyle(string styleName) => new GUIStyle {name = styleName};

        /// <summary>A fixed width per character and height per line, plus the padding.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            float width, height;
            if (content?.image != null)
            {
                width = content.image.width;
                height = content.image.height;
            }
            else
            {
                var lines = (content?.text ?? "").Split('\n');
                width = lines.Max(l => l.Length) * CharWidth;
                height = lines.Length * LineHeight;
            }

            return new Vector2(fixedWidth > 0 ? fixedWidth : width + padding.horizontal, fixedHeight > 0 ? fixedHeight : height + padding.vertical);
        }
    }

    public sealed class GUISettings
    {
        public Color cursorColor { get; set; } = Color.white;
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUISettings settings { get; } = new GUISettings();
        public GUIStyle label { get; } = new GUIStyle {name = "label", padding = new RectOffset(2, 2, 1, 2)};
        public GUIStyle button { get; } = new GUIStyle {name = "button", padding = new RectOffset(6, 6, 2, 3), alignment = TextAnchor.MiddleCenter};
        public GUIStyle toggle { get; } = new GUIStyle {name = "toggle", padding = new RectOffset(15, 0, 1, 2)};
        public GUIStyle textField { get; } = new GUIStyle {name = "textfield", padding = new RectOffset(3, 3, 1, 2)};
        public GUIStyle textArea { get; } = new GUIStyle {name = "textarea", padding = new RectOffset(3, 3, 1, 2), wordWrap = true};
        public GUIStyle horizontalSlider { get; } = new GUIStyle {name = "horizontalslider", fixedHeight = 16};
    }
}
