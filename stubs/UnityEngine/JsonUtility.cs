// Stand-in for the engine (Unity is the host and is not rebuilt here): JsonUtility handing on to
// Newtonsoft.Json with the engine's rules (public and [SerializeField] fields only, every class as
// a plain object, ISerializationCallbackReceiver around writing and reading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

[assembly: InternalsVisibleTo("UnityEditor")]

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);

        public static T FromJson<T>(string json) => (T) FromJson(json, typeof(T));

        public static object FromJson(string json, Type type) =>
            string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, Settings);

        /// <summary>The serialized fields of a type: public or [SerializeField], not [NonSerialized].</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly)
                        yield return field;
        }

        /// <summary>Gives null fields of [Serializable] class types a new instance, as the engine's serializer does.</summary>
        internal static void FillSerializable(object target, int depth)
        {
            // Nesting stops after five levels here, fewer than the ten levels Unity's serializer
            // goes to.
            if (depth > 5) return;
            foreach (var field in SerializedFields(target.GetType()))
            {
                var type = field.FieldType;
                if (!type.IsClass || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || !type.IsDefined(typeof(SerializableAttribute), false)) continue;
                if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null || field.GetValue(target) != null) continue;
                var value = Activator.CreateInstance(type);
                field.SetValue(target, value);
                FillSerializable(value, depth + 1);
            }
        }

        private class FieldsResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType)
            {
                var plain = objectType.IsPrimitive || objectType.IsEnum || objectType == typeof(string) || objectType == typeof(decimal)
                            || objectType.IsArray || objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(List<>)
                            || Nullable.GetUnderlyingType(objectType) != null;
                // Primitives, strings, arrays and lists keep Newtonsoft's own contracts, so a bare
                // array or list given at the top level is written as a JSON array, unlike Unity,
                // which does not take one there.
                if (plain) return base.CreateContract(objectType);

                var contract = CreateObjectContract(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    contract.OnSerializingCallbacks.Add((o, context) => ((ISerializationCallbackReceiver) o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, context) => ((ISerializationCallbackReceiver) o).OnAfterDeserialize());
                }

                return contract;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType) => SerializedFields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}
