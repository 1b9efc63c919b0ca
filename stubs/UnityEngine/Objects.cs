// Stand-in for the engine (Unity is the host and is not rebuilt here): the object model and its
// lifecycle, as the project's code and the example host use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontUnloadUnusedAsset = 32 }

    public enum TextureFormat { RGBA32 = 4 }

    public class Object
    {
        /// <summary>Every object that is not destroyed, in creation order.</summary>
        internal static readonly List<Object> Live = new List<Object>();

        internal bool destroyed;

        public string name { get; set; } = "";
        public HideFlags hideFlags { get; set; }

        public Object() { Live.Add(this); }

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object x, Object y) => IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>
        /// Does nothing here, as there are no scenes to unload; in Unity it keeps the object alive
        /// across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>The first object of that type on an active game object.</summary>
        public static Object FindObjectOfType(Type type) =>
            Live.FirstOrDefault(o => type.IsInstanceOfType(o) && (!(o is Component c) || c.gameObject.activeSelf));

        /// <summary>Calls OnDestroy on a component that was awoken, as the engine does.</summary>
        public static void Destroy(Object obj)
        {
            // Destruction happens at once here, unlike Unity, which waits until the end of the
            // current frame; only OnDestroy is sent, where Unity first sends OnDisable to an
            // enabled component.
            if (IsNull(obj)) return;
            if (obj is GameObject go)
            {
                foreach (var component in go.components.ToArray()) Destroy(component);
            }
            else if (obj is Component component)
            {
                if (component.awoken) EngineHost.Send(component, "OnDestroy");
                component.gameObject.components.Remove(component);
            }

            obj.destroyed = true;
            Live.Remove(obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "GameObject") { this.name = name; }

        public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));

        /// <summary>The engine's serializer fills null [Serializable] fields; Awake waits for an active object.</summary>
        public Component AddComponent(Type type)
        {
            var component = (Component) Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            JsonUtility.FillSerializable(component, 0);
            // Only Awake is sent here; Unity also sends OnEnable at once to an enabled behaviour
            // on an active object.
            if (activeSelf) Awake(component);
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Deactivating sends nothing, and activating sends only Awake to components not yet
            // awoken, where Unity also sends OnDisable and OnEnable.
            if (!value) return;
            foreach (var component in components.ToArray())
                if (!component.awoken) Awake(component);
        }

        private static void Awake(Component component)
        {
            component.awoken = true;
            EngineHost.Send(component, "Awake");
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T) CreateInstance(typeof(T));
        /// <summary>
        /// No Awake is sent to the new instance here, unlike Unity, which calls Awake on a
        /// ScriptableObject it creates.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject) Activator.CreateInstance(type, true);
    }

    public class TextAsset : Object
    {
        private readonly byte[] data;
        public TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes => data;
    }

    public class Font : Object { }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        private static Texture2D white;
        private byte[] raw;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public static Texture2D whiteTexture => white ?? (white = new Texture2D(4, 4, TextureFormat.RGBA32, false) {name = "white"});

        public void LoadRawTextureData(byte[] data) { raw = data; }
        public void Apply() { }
    }

    public static class Resources
    {
        /// <summary>Every live object of that type, inactive ones included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.Live.OfType<T>().ToArray();
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Print(message?.ToString() ?? "Null");

        public static void LogException(Exception exception)
        {
            while (exception is TargetInvocationException && exception.InnerException != null) exception = exception.InnerException;
            EngineHost.Print(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace, true);
        }
    }

    public static class Application
    {
        public static string streamingAssetsPath => Folder("StreamingAssets");
        public static string persistentDataPath => Folder("PersistentData");
        /// <summary>Set by the host when it enters play mode.</summary>
        public static bool isPlaying { get; set; }

        /// <summary>
        /// The folder lies under the working directory and is created on first read, unlike Unity's
        /// own fixed locations.
        /// </summary>
        private static string Folder(string name) => Directory.CreateDirectory(Path.Combine(Directory.GetCurrentDirectory(), name)).FullName;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1600;
        public static int height { get; set; } = 900;
    }

    public static class Input
    {
        /// <summary>The last event's mouse position, with y counted from the bottom as the engine does.</summary>
        public static Vector3 mousePosition { get; internal set; }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    public class TextAreaAttribute : PropertyAttribute { }
}
