// Working replacement of the core database library (outside code that no registry serves): helpers, binary reader/writer,
// serializable hashtables, small attribute/interface/settings types and the data binder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public static class BGUtil
    {
        private static IEnumerable<Type> AllTypes()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }

                foreach (var type in types) yield return type;
            }
        }

        private static bool Concrete(Type t) => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters;

        public static IEnumerable<Type> GetAllSubTypes(Type baseType) => AllTypes().Where(t => Concrete(t) && t.IsSubclassOf(baseType)).ToList();

        public static IList<Type> GetAllImplementations(Type interfaceType) => AllTypes().Where(t => Concrete(t) && interfaceType.IsAssignableFrom(t)).ToList();

        public static Type GetType(string fullName)
        {
            var type = Type.GetType(fullName);
            if (type != null) return type;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                if ((type = assembly.GetType(fullName)) != null) return type;
            return null;
        }

        public static TValue Get<TKey, TValue>(IDictionary<TKey, TValue> dictionary, TKey key) =>
            key != null && dictionary.TryGetValue(key, out var value) ? value : default;
    }

    public class BGBinaryWriter
    {
        private readonly MemoryStream stream;
        private readonly BinaryWriter writer;

        public BGBinaryWriter(int capacity)
        {
            stream = new MemoryStream(capacity);
            writer = new BinaryWriter(stream);
        }

        public void AddInt(int value) => writer.Write(value);
        public void AddId(BGId id) => writer.Write(id.ToString());
        public void AddByte(byte value) => writer.Write(value);

        public void AddArray(Action writeItems, int count)
        {
            writer.Write(count);
            writeItems();
        }

        public byte[] ToArray()
        {
            writer.Flush();
            return stream.ToArray();
        }
    }

    public class BGBinaryReader
    {
        private readonly BinaryReader reader;
        public BGBinaryReader(byte[] data) { reader = new BinaryReader(new MemoryStream(data)); }
        public int ReadInt() => reader.ReadInt32();
        public BGId ReadId() => new BGId(reader.ReadString());
        public byte ReadByte() => reader.ReadByte();

        public void ReadArray(Action readItem)
        {
            for (var n = reader.ReadInt32(); n > 0; n--) readItem();
        }
    }

    [Serializable]
    public class BGHashtableForSerialization<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField] private List<TKey> keys;
        [SerializeField] private List<TValue> values;

        public void OnBeforeSerialize()
        {
            keys = Keys.ToList();
            values = Values.ToList();
        }

        public void OnAfterDeserialize()
        {
            Clear();
            if (keys != null && values != null)
                for (var i = 0; i < keys.Count && i < values.Count; i++) this[keys[i]] = values[i];
            keys = null;
            values = null;
        }
    }

    [Serializable]
    public class BGHashtableIdKey<TValue> : BGHashtableForSerialization<BGId, TValue> { }

    public class BGPluginAttribute : Attribute
    {
        public string Version { get; set; }
    }

    public interface BGObjectWithNameI
    {
        string Name { get; }
        BGId Id { get; }
    }

    [Serializable]
    public class BGMergeSettingsEntity
    {
        public event Action OnChange;
        public void ForEachSetting(Action<BGMergeSettingsEntity> action) => action(this);
    }

    [Serializable]
    public class BGMergeSettingsMeta
    {
        public event Action OnChange;
        public void ForEachSetting(Action<BGMergeSettingsMeta> action) => action(this);
    }

    public abstract class BGDataBinderGoA : MonoBehaviour
    {
        public abstract void Bind();
    }

    public class BGDataBinderFieldGo : BGDataBinderGoA
    {
        public string MetaName, EntityName, FieldName;
        public Component Target;
        public string TargetMember;

        public override void Bind()
        {
            var meta = BGRepo.I[MetaName];
            var entity = meta?.GetEntity(EntityName);
            var field = meta?.GetField(FieldName);
            if (entity == null || field == null || Target == null) return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var fieldInfo = Target.GetType().GetField(TargetMember, flags);
            var property = fieldInfo == null ? Target.GetType().GetProperty(TargetMember, flags) : null;
            var type = fieldInfo?.FieldType ?? property?.PropertyType;
            if (type == null) return;
            var value = type == typeof(string) ? field.ToString(entity.Index) : field.GetValue(entity.Index);
            if (fieldInfo != null) fieldInfo.SetValue(Target, value);
            else property.SetValue(Target, value);
        }
    }
}
