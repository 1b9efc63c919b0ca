// Working replacement of the core database library (outside code that no registry serves): binary value codec used by Save/Load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace BansheeGz.BGDatabase
{
    internal static class BGCodec
    {
        private static readonly Dictionary<Type, (Action<BinaryWriter, object> W, Func<BinaryReader, object> R)> Table =
            new Dictionary<Type, (Action<BinaryWriter, object> W, Func<BinaryReader, object> R)>();

        private static void Add<T>(Action<BinaryWriter, T> write, Func<BinaryReader, T> read) => Table[typeof(T)] = ((w, v) => write(w, (T) v), r => read(r));

        static BGCodec()
        {
            Add<int>((w, v) => w.Write(v), r => r.ReadInt32());
            Add<long>((w, v) => w.Write(v), r => r.ReadInt64());
            Add<float>((w, v) => w.Write(v), r => r.ReadSingle());
            Add<double>((w, v) => w.Write(v), r => r.ReadDouble());
            Add<decimal>((w, v) => w.Write(v), r => r.ReadDecimal());
            Add<bool>((w, v) => w.Write(v), r => r.ReadBoolean());
            Add<string>((w, v) => { w.Write(v != null); if (v != null) w.Write(v); }, r => r.ReadBoolean() ? r.ReadString() : null);
        }

        // Structs (vectors, color, rect, ray, bounds...) are written field by field.
        private static FieldInfo[] Fields(Type t) => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        internal static void Write(BinaryWriter w, Type t, object v, BGField field)
        {
            if (Table.TryGetValue(t, out var codec)) codec.W(w, v);
            else if (t == typeof(Enum) || t.IsEnum) w.Write(Convert.ToInt64(v));
            else if (t == typeof(BGEntity)) w.Write(((BGEntity) v)?.Id.ToString() ?? "");
            else
            {
                var underlying = Nullable.GetUnderlyingType(t);
                if (underlying != null || !t.IsValueType)
                {
                    w.Write(v != null);
                    if (v == null) return;
                }

                if (underlying != null) Write(w, underlying, v, field);
                else if (v is IList list)
                {
                    w.Write(list.Count);
                    foreach (var item in list) Write(w, t.GetGenericArguments()[0], item, field);
                }
                else
                    foreach (var f in Fields(t))
                        Write(w, f.FieldType, f.GetValue(v), field);
            }
        }

        internal static object Read(BinaryReader r, Type t, BGField field, Dictionary<BGId, BGEntity> entities)
        {
            if (Table.TryGetValue(t, out var codec)) return codec.R(r);
            if (t == typeof(Enum)) t = ((BGFieldEnumI) field).EnumType;
            if (t.IsEnum) return Enum.ToObject(t, r.ReadInt64());
            if (t == typeof(BGEntity)) return entities.TryGetValue(new BGId(r.ReadString()), out var entity) ? entity : null;
            var underlying = Nullable.GetUnderlyingType(t);
            if ((underlying != null || !t.IsValueType) && !r.ReadBoolean()) return null;
            if (underlying != null) return Read(r, underlying, field, entities);
            if (typeof(IList).IsAssignableFrom(t))
            {
                var list = (IList) Activator.CreateInstance(t);
                for (var n = r.ReadInt32(); n > 0; n--) list.Add(Read(r, t.GetGenericArguments()[0], field, entities));
                return list;
            }

            var value = Activator.CreateInstance(t);
            foreach (var f in Fields(t)) f.SetValue(value, Read(r, f.FieldType, field, entities));
            return value;
        }
    }
}
