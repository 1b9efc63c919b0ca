// Stand-in for the engine's editor (Unity is the host and is not rebuilt here): inspectors, editor
// windows and serialized properties as the project's editor code calls them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CustomEditor : Attribute
    {
        public readonly Type inspectedType;
        public CustomEditor(Type inspectedType) { this.inspectedType = inspectedType; }
    }

    public class Editor : ScriptableObject
    {
        private SerializedObject serialized;

        public Object target { get; private set; }
        public SerializedObject serializedObject => serialized ?? (serialized = new SerializedObject(target));

        private static Type[] Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }

        /// <summary>The [CustomEditor] class for the object's type (or a plain inspector), enabled.</summary>
        public static Editor CreateEditor(Object targetObject)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                .FirstOrDefault(t => typeof(Editor).IsAssignableFrom(t) && t.GetCustomAttribute<CustomEditor>()?.inspectedType.IsInstanceOfType(targetObject) == true);
            var editor = (Editor) CreateInstance(type ?? typeof(Editor));
            editor.target = targetObject;
            EngineHost.Send(editor, "OnEnable");
            return editor;
        }

        /// <summary>The default inspector: a line per visible serialized field of the target.</summary>
        public virtual void OnInspectorGUI()
        {
            GUILayout.Label(target.GetType().Name);
            foreach (var field in JsonUtility.SerializedFields(target.GetType()).Where(f => !f.IsDefined(typeof(HideInInspector))))
            {
                var value = field.GetValue(target);
                // Each field is drawn as a read-only label, with a null or destroyed object shown
                // as "None", unlike Unity's default inspector, which draws editable fields.
                var text = value == null || value is Object o && !o ? "None" : value is string || value.GetType().IsPrimitive || value is Enum ? value.ToString() : value.GetType().Name;
                GUILayout.Label(field.Name + ": " + text);
            }
        }
    }

    public class EditorWindow : ScriptableObject
    {
        public string title;
        public Rect position;

        public static EditorWindow GetWindow(Type t, bool utility, string title, bool focus)
        {
            // The utility and focus arguments are ignored and the window is only found or created,
            // not shown, unlike Unity's GetWindow, which opens and focuses it.
            var window = Object.FindObjectOfType(t) as EditorWindow ?? (EditorWindow) CreateInstance(t);
            window.title = title;
            return window;
        }

        /// <summary>Opens the window under that rect; its OnGUI is drawn from then on.</summary>
        public void ShowAsDropDown(Rect buttonRect, Vector2 windowSize)
        {
            position = new Rect(buttonRect.x, buttonRect.yMax, windowSize.x, windowSize.y);
            EngineHost.AddSurface(this, () => EngineHost.Send(this, "OnGUI"), position);
        }
    }

    public class SerializedObject
    {
        private readonly Object target;
        private readonly Dictionary<string, object> modified = new Dictionary<string, object>();

        public SerializedObject(Object target) { this.target = target; }

        public SerializedProperty FindProperty(string propertyPath) =>
            JsonUtility.SerializedFields(target.GetType()).Any(f => f.Name == propertyPath) ? new SerializedProperty(this, propertyPath) : null;

        internal void Set(string path, object value) => modified[path] = value;

        /// <summary>Writes the changed properties into the object's fields.</summary>
        public bool ApplyModifiedProperties()
        {
            foreach (var pair in modified) JsonUtility.SerializedFields(target.GetType()).First(f => f.Name == pair.Key).SetValue(target, pair.Value);
            var any = modified.Count > 0;
            modified.Clear();
            return any;
        }
    }

    public class SerializedProperty
    {
        private readonly SerializedObject owner;
        private readonly string path;

        internal SerializedProperty(SerializedObject owner, string path) { this.owner = owner; this.path = path; }

        /// <summary>
        /// Only a setter exists here, unlike Unity, whose stringValue can also be read.
        /// </summary>
        public string stringValue { set => owner.Set(path, value); }
    }

    public class Undo
    {
        /// <summary>Nothing to record here: there is no undo history.</summary>
        public static void RecordObject(Object objectToUndo, string name) { }
    }

    public sealed class EditorGUILayout
    {
        /// <summary>A button showing the value; a click moves to the next value.</summary>
        public static Enum EnumPopup(Enum selected, GUIStyle style, params GUILayoutOption[] options)
        {
            // A click moves to the next value and wraps after the last, unlike Unity, which opens
            // a menu of all values.
            if (!GUILayout.Button(selected.ToString(), style, options)) return selected;
            var values = Enum.GetValues(selected.GetType());
            return (Enum) values.GetValue((Array.IndexOf(values, selected) + 1) % values.Length);
        }
    }
}
