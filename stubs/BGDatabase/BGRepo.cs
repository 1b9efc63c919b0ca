// Working replacement of the core database library (outside code that no registry serves): the database, its events, Save and Load.
using System;
using System.Collections.Generic;
using System.IO;

namespace BansheeGz.BGDatabase
{
    public class BGEventArgsAnyChange : EventArgs { }

    public class BGRepoEvents
    {
        public event EventHandler<BGEventArgsAnyChange> OnAnyChange;
        internal void Fire(object sender) => OnAnyChange?.Invoke(sender, new BGEventArgsAnyChange());
    }

    public class BGRepo
    {
        private static BGRepo instance;
        public static BGRepo I => instance ??= new BGRepo();
        public static bool Ok { get; private set; }

        internal readonly List<BGMetaEntity> metas = new List<BGMetaEntity>();
        internal bool loading;

        public BGRepoEvents Events { get; } = new BGRepoEvents();
        public BGMetaEntity this[string name] => metas.Find(m => m.Name == name);
        public BGMetaEntity GetMeta(BGId id) => metas.Find(m => m.Id == id);
        public bool HasMeta(BGId id) => GetMeta(id) != null;

        public List<BGMetaEntity> FindMetas(List<BGMetaEntity> result)
        {
            result ??= new List<BGMetaEntity>();
            result.Clear();
            result.AddRange(metas);
            return result;
        }

        internal void Add(BGMetaEntity meta)
        {
            metas.Add(meta);
            Ok = true;
            Changed();
        }

        internal void Changed()
        {
            if (!loading) Events.Fire(this);
        }

        public void Clear()
        {
            foreach (var meta in metas) meta.IsDeleted = true;
            metas.Clear();
            Ok = true;
            Changed();
        }

        // Format: tables (id, name, owner id); per table its fields (id, name, class, enum type, related ids)
        // and row ids; then every stored field's values, row by row.
        public byte[] Save()
        {
            var stream = new MemoryStream();
            var w = new BinaryWriter(stream);
            w.Write(metas.Count);
            foreach (var m in metas)
            {
                w.Write(m.Id.ToString());
                w.Write(m.Name);
                w.Write((m as BGMetaNested)?.Owner.Id.ToString() ?? "");
            }

            foreach (var m in metas)
            {
                w.Write(m.fields.Count);
                foreach (var f in m.fields)
                {
                    w.Write(f.Id.ToString());
                    w.Write(f.Name);
                    w.Write(f.GetType().FullName);
                    w.Write((f as BGFieldEnumI)?.EnumType.AssemblyQualifiedName ?? "");
                    w.Write(f.Related.Count);
                    foreach (var related in f.Related) w.Write(related.Id.ToString());
                }

                w.Write(m.entities.Count);
                foreach (var e in m.entities) w.Write(e.Id.ToString());
            }

            foreach (var m in metas)
            foreach (var f in m.fields)
                if (f.StoredType != null)
                    for (var i = 0; i < m.entities.Count; i++) BGCodec.Write(w, f.StoredType, f.GetValue(i), f);
            w.Flush();
            return stream.ToArray();
        }

        public void Load(byte[] data)
        {
            var r = new BinaryReader(new MemoryStream(data));
            var map = new Dictionary<BGId, BGEntity>();
            var old = new List<BGMetaEntity>(metas);
            foreach (var meta in metas) meta.IsDeleted = true;
            metas.Clear();
            loading = true;
            try
            {
                for (var n = r.ReadInt32(); n > 0; n--)
                {
                    var id = new BGId(r.ReadString());
                    var name = r.ReadString();
                    var owner = r.ReadString();
                    var meta = owner == "" ? new BGMetaEntity(this, name) : new BGMetaNested(this, name, GetMeta(new BGId(owner)), null);
                    meta.Id = id;
                }

                foreach (var m in metas)
                {
                    for (var n = r.ReadInt32(); n > 0; n--)
                    {
                        var id = new BGId(r.ReadString());
                        var name = r.ReadString();
                        var type = BGUtil.GetType(r.ReadString());
                        var enumName = r.ReadString();
                        var enumType = enumName == "" ? null : BGUtil.GetType(enumName);
                        var related = new List<BGMetaEntity>();
                        for (var k = r.ReadInt32(); k > 0; k--) related.Add(GetMeta(new BGId(r.ReadString())));
                        var ctor = type.GetConstructors()[0];
                        var ps = ctor.GetParameters();
                        var args = new object[ps.Length];
                        args[0] = m;
                        for (var k = 1; k < ps.Length; k++)
                        {
                            var p = ps[k].ParameterType;
                            args[k] = p == typeof(string) ? name : p == typeof(Type) ? enumType : p.IsArray ? related.ToArray() : (object) related[0];
                        }

                        var field = (BGField) ctor.Invoke(args);
                        field.Id = id;
                        field.Name = name;
                    }

                    for (var n = r.ReadInt32(); n > 0; n--)
                    {
                        var e = m.NewEntity();
                        e.Id = new BGId(r.ReadString());
                        map[e.Id] = e;
                    }
                }

                foreach (var m in metas)
                foreach (var f in m.fields)
                    if (f.StoredType != null)
                        for (var i = 0; i < m.entities.Count; i++) f.SetValue(i, BGCodec.Read(r, f.StoredType, f, map));
            }
            catch
            {
                // Data that is not a database leaves the tables and rows as they were.
                metas.Clear();
                metas.AddRange(old);
                foreach (var meta in metas) meta.IsDeleted = false;
                throw;
            }
            finally
            {
                loading = false;
            }

            Ok = true;
            Changed();
        }
    }
}
