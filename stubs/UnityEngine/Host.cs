// Stand-in for the engine (Unity is the host and is not rebuilt here): the host side. It calls the
// components' messages by name, runs every GUI surface for each event (Layout, the event, Layout,
// Repaint; a mouse event goes only to the surfaces under the mouse) and records what Repaint
// drew, so that a host program or a test can read the screen and find a control by its text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>One control drawn by the last Repaint.</summary>
        public class Drawn
        {
            public string Kind;
            public Rect Rect;
            public string Text;
            public Texture Image;
            public bool? On;
            public bool Disabled;
            public bool Focused;
            public bool InWindow;

            public Vector2 Center => Rect.center;

            public override string ToString() =>
                $"{Kind,-9} ({Rect.x:0},{Rect.y:0},{Rect.width:0},{Rect.height:0}) " + (On == null ? "" : On.Value ? "[x] " : "[ ] ") + $"\"{Text}\""
                + (Image != null && Image.name != "" ? " [" + Image.name + "]" : "") + (Disabled ? " (disabled)" : "") + (Focused ? " (focused)" : "");
        }

        private class Surface
        {
            public object Owner;
            public Action Gui;
            public Rect Area;
        }

        private static readonly Dictionary<(System.Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Surface> Registered = new List<Surface>();
        private static readonly Dictionary<object, int> IdBases = new Dictionary<object, int>();
        private static Vector2 mouse;

        /// <summary>What the last Repaint drew, in drawing order.</summary>
        public static readonly List<Drawn> Frame = new List<Drawn>();

        /// <summary>Every console line, in order.</summary>
        public static readonly List<string> Console = new List<string>();
        public static int ExceptionCount { get; private set; }

        internal static void Print(string line, bool exception = false)
        {
            if (exception) ExceptionCount++;
            Console.Add(line);
            System.Console.WriteLine(line);
        }

        private static MethodInfo Message(System.Type type, string name)
        {
            if (Messages.TryGetValue((type, name), out var method)) return method;
            for (var t = type; t != null && method == null; t = t.BaseType)
                method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            return Messages[(type, name)] = method;
        }

        /// <summary>Calls a message such as Awake by name; an exception is logged, as the engine does.</summary>
        public static void Send(object target, string name)
        {
            var method = Message(target.GetType(), name);
            if (method != null) Run(() => method.Invoke(target, null));
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e) when (e is ExitGUIException || e.InnerException is ExitGUIException)
            {
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>A GUI surface besides the components' OnGUI (an inspector, an editor window), drawn in that area.</summary>
        public static void AddSurface(object owner, Action gui, Rect area)
        {
            RemoveSurface(owner);
            Registered.Add(new Surface {Owner = owner, Gui = gui, Area = area});
        }

        public static void RemoveSurface(object owner) => Registered.RemoveAll(s => s.Owner == owner);

        private static List<Surface> Surfaces() =>
            Object.Live.OfType<MonoBehaviour>().Where(m => m.awoken && m.gameObject.activeSelf && Message(m.GetType(), "OnGUI") != null)
                .Select(m => new Surface {Owner = m, Gui = () => Send(m, "OnGUI"), Area = new Rect(0, 0, Screen.width, Screen.height)})
                .Concat(Registered).ToList();

        /// <summary>Runs one event through every surface: top first for input, bottom first for Layout and Repaint.</summary>
        private static void Pass(Event e)
        {
            var surfaces = Surfaces();
            var input = e.type != EventType.Layout && e.type != EventType.Repaint;
            if (input) surfaces.Reverse();
            // As in the engine, a mouse event goes only to the surfaces under the mouse; keys go to all.
            if (input && !e.isKey)
                surfaces = surfaces.Where(s => s.Area.Contains(e.mousePosition)).ToList();
            foreach (var surface in surfaces)
            {
                if (!IdBases.TryGetValue(surface.Owner, out var idBase)) IdBases[surface.Owner] = idBase = (IdBases.Count + 1) * 100000;
                Event.current = input ? e : new Event {type = e.type, mousePosition = mouse};
                GUILayoutEngine.BeginPass(surface.Area, idBase);
                Run(surface.Gui);
            }
        }

        /// <summary>Layout, the event, Layout, then Repaint, which refills Frame.</summary>
        public static void Dispatch(Event e)
        {
            if (!e.isKey)
            {
                mouse = e.mousePosition;
                Input.mousePosition = new Vector3(mouse.x, Screen.height - mouse.y, 0);
            }
            else e.mousePosition = mouse;

            Pass(new Event {type = EventType.Layout});
            Pass(e);
            Refresh();
        }

        /// <summary>Unloads the scene and leaves play mode: every object is destroyed (OnDestroy runs) and every surface closed.</summary>
        public static void Reset()
        {
            Application.isPlaying = false;
            foreach (var obj in Object.Live.ToArray()) Object.Destroy(obj);
            Registered.Clear();
            Frame.Clear();
            GUIUtility.hotControl = GUIUtility.keyboardControl = 0;
        }

        public static void Refresh()
        {
            Pass(new Event {type = EventType.Layout});
            Frame.Clear();
            Pass(new Event {type = EventType.Repaint});
        }

        public static void Click(Vector2 at)
        {
            Dispatch(new Event {type = EventType.MouseDown, mousePosition = at});
            Dispatch(new Event {type = EventType.MouseUp, mousePosition = at});
        }

        public static void Drag(Vector2 from, Vector2 to)
        {
            Dispatch(new Event {type = EventType.MouseDown, mousePosition = from});
            Dispatch(new Event {type = EventType.MouseDrag, mousePosition = to, delta = to - from});
            Dispatch(new Event {type = EventType.MouseUp, mousePosition = to});
        }

        public static void Scroll(Vector2 at, float deltaY) => Dispatch(new Event {type = EventType.ScrollWheel, mousePosition = at, delta = new Vector2(0, deltaY)});

        public static void Key(KeyCode key, bool control = false, bool shift = false, bool alt = false) =>
            Dispatch(new Event {type = EventType.KeyDown, keyCode = key, control = control, shift = shift, alt = alt});

        public static void Type(string text)
        {
            foreach (var c in text) Dispatch(new Event {type = EventType.KeyDown, character = c});
        }

        /// <summary>
        /// The n-th control drawn with that text or image name: controls of a window (a popup, on top)
        /// first, then controls that react to input, then the rest.
        /// </summary>
        public static Drawn Find(string text, int n = 1)
        {
            var found = Frame.Where(d => d.Text == text || d.Image != null && d.Image.name == text)
                .OrderBy(d => d.InWindow ? 0 : 1).ThenBy(d => d.Kind == "label" || d.Kind == "image" || d.Kind == "window" ? 1 : 0).ToList();
            return found.Count >= n ? found[n - 1] : null;
        }

        public static bool Click(string text, int n = 1)
        {
            var drawn = Find(text, n);
            if (drawn != null) Click(drawn.Center);
            return drawn != null;
        }

        public static string ScreenText() => string.Join(Environment.NewLine, Frame);
    }
}
