// The example host: the engine's part and nothing more. It loads the project's assemblies, builds the
// sample database and the scene, then reads commands from standard input (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        private static Scene scene;

        public static void Main()
        {
            // With the invariant culture, float.Parse in Point and other parsing read "1.5" with a
            // dot, whatever the machine's locale.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            SampleDatabase.Build();
            scene = Scene.Create(Directory.GetCurrentDirectory());
            string line;
            // The loop ends at end of input, where ReadLine gives null, or at a line that is
            // "quit" once surrounding spaces are trimmed.
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    // Blank lines are skipped. A false from Run means the first word matched no
                    // case. Exceptions from a command, such as a missing word or a number that
                    // fails to parse, are printed, and reading goes on.
                    if (line.Trim() != "" && !Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))) Console.WriteLine("Unknown command: " + line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Command failed: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Strips one pair of surrounding double quotes, e.g. "\"Save\"" becomes Save; a lone quote
        /// has length 1 and stays as it is.
        /// </summary>
        private static string Unquote(string text) => text.Length > 1 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;

        private static Vector2 Point(string x, string y) => new Vector2(float.Parse(x), float.Parse(y));

        private static bool Run(string[] words)
        {
            // All words after the command are rejoined with single spaces, so runs of spaces in
            // the input collapse to one.
            var rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "set":
                    // The second word is the path, and the value is every word after it rejoined,
                    // so a value may contain spaces.
                    Set(scene.Editor, words[1], string.Join(" ", words.Skip(2)));
                    return true;
                case "play":
                    scene.Play();
                    return true;
                case "inspector":
                    var inspector = UnityEditor.Editor.CreateEditor(scene.Editor);
                    // The inspector surface starts at x = Screen.width, to the right of the
                    // screen's width, 600 wide and as tall as the screen.
                    EngineHost.AddSurface(inspector, inspector.OnInspectorGUI, new Rect(Screen.width, 0, 600, Screen.height));
                    EngineHost.Refresh();
                    return true;
                case "click":
                    // The last word is the number N unless the whole text is on screen.
                    Scene.NameIcons();
                    var n = 1;
                    // Trace for "click Save 2": if no control shows "Save 2" and 2 parses, n = 2
                    // and the text is "Save"; if one does show it, that whole text is clicked with
                    // n = 1. "click 3" alone has too few words and clicks the text "3".
                    var numbered = words.Length > 2 && EngineHost.Find(Unquote(rest)) == null && int.TryParse(words.Last(), out n);
                    // TryParse writes 0 to n when it fails, and the short-circuit can skip it
                    // entirely, so n is reset to 1 here.
                    if (!numbered) n = 1;
                    var text = Unquote(numbered ? string.Join(" ", words.Skip(1).SkipLast(1)) : rest);
                    if (!EngineHost.Click(text, n)) Console.WriteLine($"No control with text \"{text}\" (#{n}) on screen");
                    return true;
                case "clickat":
                    EngineHost.Click(Point(words[1], words[2]));
                    return true;
                case "drag":
                    EngineHost.Drag(Point(words[1], words[2]), Point(words[3], words[4]));
                    return true;
                case "scroll":
                    EngineHost.Scroll(Point(words[1], words[2]), float.Parse(words[3]));
                    return true;
                case "type":
                    EngineHost.Type(rest);
                    return true;
                case "key":
                    // The key name is matched case-insensitively; ctrl, shift and alt count
                    // wherever they appear among the words, e.g. "key s ctrl".
                    EngineHost.Key((KeyCode) Enum.Parse(typeof(KeyCode), words[1], true), words.Contains("ctrl"), words.Contains("shift"), words.Contains("alt"));
                    return true;
                case "screen":
                    Scene.NameIcons();
                    Console.WriteLine(EngineHost.ScreenText());
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Edits a serialized field by its dotted path, as the engine's default inspector does, or sets a
        /// public property of the component (such as SettingsFilePath), as a game script does.
        /// </summary>
        private static void Set(object target, string path, string value)
        {
            // "null" becomes null only when the target type is not a value type. Enum names match
            // case-insensitively, e.g. "circle" for Shape.Circle. Any other type goes through
            // Convert.ChangeType with the invariant culture, e.g. "1.5" to a float.
            object Parse(Type type) => value == "null" && !type.IsValueType ? null
                : type.IsEnum ? Enum.Parse(type, value, true)
                : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

            // A dotted path matches no property name, so only a plain public property name takes
            // this branch; the host is refreshed after the write.
            var property = target.GetType().GetProperty(path);
            if (property != null)
            {
                property.SetValue(target, Parse(property.PropertyType));
                EngineHost.Refresh();
                return;
            }

            var names = path.Split('.');
            for (var i = 0; i < names.Length; i++)
            {
                // Non-public instance fields are searched as well. A missing name throws, and Main
                // prints it as "Command failed: No field ...".
                var field = target.GetType().GetField(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                            ?? throw new Exception("No field " + names[i] + " in " + target.GetType().Name);
                if (i < names.Length - 1)
                {
                    // Trace for "a.b.c": target becomes the value of a, then the value of b, and c
                    // is set on that last object.
                    target = field.GetValue(target);
                    continue;
                }

                field.SetValue(target, Parse(field.FieldType));
            }
        }
    }
}
