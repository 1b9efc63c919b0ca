// Working replacement of the core database library (outside code that no registry serves): tables and rows.
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    public abstract class BGMetaObject
    {
        public string Name { get; internal set; }
        /// <summary>Settable, so that a database built in code keeps its ids from run to run.</summary>
        public BGId Id { get; set; } = BGId.NewId;
        public string DisplayName => Name;
    }

    public class BGMetaEntity : BGMetaObject
    {
        internal readonly List<BGField> fields = new List<BGField>();
        internal readonly List<BGEntity> entities = new List<BGEntity>();
        internal readonly BGRepo Repo;
        internal BGFieldEntityName NameField;

        public BGMetaEntity(BGRepo repo, string name)
        {
            Repo = repo;
            Name = name;
            if (!repo.loading) new BGFieldEntityName(this);
            repo.Add(this);
        }

        public bool IsDeleted { get; internal set; }
        public int CountEntities => entities.Count;
        public int CountFields => fields.Count;
        public BGField GetField(int index) => fields[index];
        public BGField GetField(string name) => fields.Find(f => f.Name == name);
        public bool HasField(BGId fieldId) => fields.Exists(f => f.Id == fieldId);
        public BGEntity GetEntity(int index) => entities[index];
        public BGEntity GetEntity(string name) => entities.Find(e => e.Name == name);
        public void ForEachField(Action<BGField> action) => fields.ForEach(action);

        public BGEntity NewEntity()
        {
            var entity = new BGEntity(this, entities.Count);
            entities.Add(entity);
            foreach (var field in fields) field.AddRow();
            Repo.Changed();
            return entity;
        }

        public List<BGEntity> FindEntities(Predicate<BGEntity> filter = null, List<BGEntity> result = null)
        {
            result ??= new List<BGEntity>();
            result.Clear();
            foreach (var entity in entities)
                if (filter == null || filter(entity)) result.Add(entity);
            return result;
        }

        internal void Delete(BGEntity entity)
        {
            if (entity.Index < 0) return;
            foreach (var field in fields.ToArray())
                if (field is BGFieldNested nested)
                    foreach (var child in nested[entity.Index]) child.Delete();
            var index = entity.Index;
            foreach (var field in fields) field.RemoveRow(index);
            entities.RemoveAt(index);
            for (var i = index; i < entities.Count; i++) entities[i].Index = i;
            entity.Index = -1;
            foreach (var meta in Repo.metas)
            foreach (var field in meta.fields)
                field.Unref(entity);
            Repo.Changed();
        }
    }

    public class BGMetaNested : BGMetaEntity
    {
        internal readonly BGMetaEntity Owner;
        internal BGFieldRelationSingle OwnerRelation => (BGFieldRelationSingle) GetField("owner");

        public BGMetaNested(BGRepo repo, string name, BGMetaEntity owner, string nestedFieldName = null) : base(repo, name)
        {
            Owner = owner;
            if (repo.loading) return;
            new BGFieldRelationSingle(this, "owner", owner);
            new BGFieldNested(owner, nestedFieldName ?? char.ToLowerInvariant(name[0]) + name.Substring(1), this);
        }

        public BGEntity NewEntity(BGEntity owner)
        {
            var entity = NewEntity();
            OwnerRelation[entity.Index] = owner;
            return entity;
        }
    }

    public class BGEntity
    {
        internal BGEntity(BGMetaEntity meta, int index)
        {
            Meta = meta;
            Index = index;
        }

        public BGMetaEntity Meta { get; }
        public int Index { get; internal set; }
        public BGId Id { get; internal set; } = BGId.NewId;
        public string Name => Index < 0 ? null : Meta.NameField?[Index];
        public string MetaName => Meta.Name;
        public void Delete() => Meta.Delete(this);
    }
}
