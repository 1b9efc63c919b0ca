// Stand-in for the engine (Unity is the host and is not rebuilt here): GUI, GUILayout and
// GUILayoutUtility over the one-pass layout of GUILayoutEngine.
namespace UnityEngine
{
    public class GUI
    {
        public delegate void WindowFunction(int id);

        private static GUISkin skinInstance;

        public static bool enabled { get; set; } = true;
        public static Color color { get; set; } = Color.white;
        public static GUISkin skin => skinInstance ?? (skinInstance = ScriptableObject.CreateInstance<GUISkin>());

        public static bool Button(Rect position, string text, GUIStyle style) => GUILayoutEngine.Button(position, new GUIContent(text), style);

        /// <summary>A white texture is recorded with the colour it is tinted with.</summary>
        public static void DrawTexture(Rect position, Texture image) =>
            GUILayoutEngine.Draw("image", position, ReferenceEquals(image, Texture2D.whiteTexture) ? color.ToString() : "", image);

        public static void SetNextControlName(string name) => GUILayoutEngine.SetNextControlName(name);

        /// <summary>
        /// A null or unknown name leaves the focus as it is here, whereas in Unity
        /// GUI.FocusControl(null) takes the keyboard focus away from every control.
        /// </summary>
        public static void FocusControl(string name) => GUILayoutEngine.FocusControl(name);
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption(GUILayoutOption.Kind.Width, width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption(GUILayoutOption.Kind.Height, height);
        /// <summary>
        /// The layout never reads the expand options, so every control keeps its own size, whereas
        /// in Unity buttons stretch to the width of their group by default.
        /// </summary>
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption(GUILayoutOption.Kind.ExpandWidth, expand ? 1 : 0);
        public static GUILayoutOption ExpandHeight(bool expand) => new GUILayoutOption(GUILayoutOption.Kind.ExpandHeight, expand ? 1 : 0);

        public static void Label(string text, params GUILayoutOption[] options) => Label(new GUIContent(text), GUI.skin.label, options);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => Label(new GUIContent(text), style, options);

        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) =>
            GUILayoutEngine.Draw("label", GUILayoutEngine.ControlRect(content, style, options), content.text, content.image);

        public static bool Button(string text, params GUILayoutOption[] options) => Button(new GUIContent(text), GUI.skin.button, options);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => Button(new GUIContent(text), style, options);
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) => Button(new GUIContent(image), style, options);

        private static bool Button(GUIContent content, GUIStyle style, GUILayoutOption[] options) =>
            GUILayoutEngine.Button(GUILayoutEngine.ControlRect(content, style, options), content, style);

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => Toggle(value, text, GUI.skin.toggle, options);

        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) =>
            GUILayoutEngine.Toggle(GUILayoutEngine.ControlRect(new GUIContent(text), style, options), value, text);

        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => GUILayoutEngine.TextField(text, style, options, "textfield");

        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) => GUILayoutEngine.TextField(text, style, options, "textarea");

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) =>
            GUILayoutEngine.Slider(value, leftValue, rightValue, options);

        public static void Space(float pixels) => GUILayoutEngine.Space(pixels);

        /// <summary>Takes no room in this one-pass layout.</summary>
        public static void FlexibleSpace() { }

        public static void BeginHorizontal(params GUILayoutOption[] options) => GUILayoutEngine.BeginGroup(true, options);
        public static void EndHorizontal() => GUILayoutEngine.EndGroup();
        public static void BeginVertical(params GUILayoutOption[] options) => GUILayoutEngine.BeginGroup(false, options);
        public static void EndVertical() => GUILayoutEngine.EndGroup();
        public static void BeginArea(Rect screenRect) => GUILayoutEngine.BeginArea(screenRect);
        public static void EndArea() => GUILayoutEngine.EndArea();

        /// <summary>
        /// The scrollbar flags and styles are ignored and no scrollbars are drawn, unlike Unity;
        /// only the mouse wheel scrolls the view.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) =>
            GUILayoutEngine.BeginScroll(scrollPosition, options);

        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar,
            GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options) => GUILayoutEngine.BeginScroll(scrollPosition, options);

        public static void EndScrollView() => GUILayoutEngine.EndScroll();

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) =>
            GUILayoutEngine.Window(id, screenRect, func, text);
    }

    public class GUILayoutUtility
    {
        public static Rect GetLastRect() => GUILayoutEngine.LastRect;

        /// <summary>
        /// The rectangle is placed at once on every event, whereas Unity gives a placeholder
        /// rectangle during the Layout event and the laid-out one on later events.
        /// </summary>
        public static Rect GetRect(float width, float height, params GUILayoutOption[] options) =>
            GUILayoutEngine.Place(GUILayoutOption.Find(options, GUILayoutOption.Kind.Width) ?? width, GUILayoutOption.Find(options, GUILayoutOption.Kind.Height) ?? height);
    }
}
