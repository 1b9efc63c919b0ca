// Working replacement of the core database library (outside code that no registry serves): the field kinds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public abstract class BGField : BGMetaObject
    {
        internal readonly List<BGMetaEntity> Related = new List<BGMetaEntity>();

        protected BGField(BGMetaEntity meta, string name)
        {
            Meta = meta;
            Name = name;
            meta.fields.Add(this);
            for (var i = 0; i < meta.CountEntities; i++) AddRow();
        }

        public BGMetaEntity Meta { get; }
        public BGId MetaId => Meta.Id;
        public abstract object GetValue(int entityIndex);
        public abstract void SetValue(int entityIndex, object value);
        public string ToString(int entityIndex) => Text(GetValue(entityIndex));
        public virtual void FromString(int entityIndex, string text) { }

        internal virtual Type StoredType => null;
        internal virtual void AddRow() { }
        internal virtual void RemoveRow(int index) { }
        internal virtual void Unref(BGEntity entity) { }

        internal static string Text(object value) => value switch
        {
            null => "",
            string s => s,
            BGEntity e => e.Name ?? "",
            IEnumerable list => string.Join(", ", list.Cast<object>().Select(Text)),
            _ => value.ToString()
        };
    }

    public abstract class BGFieldA<T> : BGField
    {
        protected readonly List<T> values = new List<T>();
        protected BGFieldA(BGMetaEntity meta, string name) : base(meta, name) { }

        public T this[int entityIndex]
        {
            get => values[entityIndex];
            set
            {
                values[entityIndex] = value;
                Meta.Repo.Changed();
            }
        }

        protected virtual T Default => default;
        internal override Type StoredType => typeof(T);
        internal override void AddRow() => values.Add(Default);
        internal override void RemoveRow(int index) => values.RemoveAt(index);
        public override object GetValue(int entityIndex) => values[entityIndex];
        public override void SetValue(int entityIndex, object value) => this[entityIndex] = value == null ? default : (T) value;

        internal override void Unref(BGEntity entity)
        {
            for (var i = 0; i < values.Count; i++)
                if (values[i] is BGEntity e && e == entity) values[i] = default;
                else if (values[i] is List<BGEntity> list) list.RemoveAll(x => x == entity);
        }

        /// <summary>
        /// In this stub only string, enum, primitive and decimal fields take text here: vector,
        /// quaternion, rect, ray, bounds, color and list fields, and multiple relations, leave
        /// their value unchanged, unlike the library, whose field kinds each parse their own text
        /// form.
        /// </summary>
        public override void FromString(int entityIndex, string text)
        {
            var t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (t == typeof(Enum)) t = ((BGFieldEnumI) this).EnumType;
            if (t == typeof(string)) SetValue(entityIndex, text);
            else if (t.IsEnum && !string.IsNullOrEmpty(text)) SetValue(entityIndex, Enum.Parse(t, text));
            else if (t.IsPrimitive || t == typeof(decimal)) SetValue(entityIndex, string.IsNullOrEmpty(text) ? null : Convert.ChangeType(text, t));
        }
    }

    public class BGFieldInt : BGFieldA<int> { public BGFieldInt(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldLong : BGFieldA<long> { public BGFieldLong(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldFloat : BGFieldA<float> { public BGFieldFloat(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldDouble : BGFieldA<double> { public BGFieldDouble(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldDecimal : BGFieldA<decimal> { public BGFieldDecimal(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldString : BGFieldA<string> { public BGFieldString(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldText : BGFieldA<string> { public BGFieldText(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldEntityName : BGFieldString { public BGFieldEntityName(BGMetaEntity meta) : base(meta, "name") { meta.NameField = this; } }
    public class BGFieldBool : BGFieldA<bool> { public BGFieldBool(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldKeyCode : BGFieldA<KeyCode> { public BGFieldKeyCode(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldVector2 : BGFieldA<Vector2> { public BGFieldVector2(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldVector3 : BGFieldA<Vector3> { public BGFieldVector3(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldVector4 : BGFieldA<Vector4> { public BGFieldVector4(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldQuaternion : BGFieldA<Quaternion> { public BGFieldQuaternion(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldRect : BGFieldA<Rect> { public BGFieldRect(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldRay : BGFieldA<Ray> { public BGFieldRay(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldRay2d : BGFieldA<Ray2D> { public BGFieldRay2d(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldBounds : BGFieldA<Bounds> { public BGFieldBounds(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldColor : BGFieldA<Color> { public BGFieldColor(BGMetaEntity meta, string name) : base(meta, name) { } }

    public interface BGFieldEnumI
    {
        Type EnumType { get; }
    }

    public abstract class BGFieldEnumA : BGFieldA<Enum>, BGFieldEnumI
    {
        protected BGFieldEnumA(BGMetaEntity meta, string name, Type enumType) : base(meta, name)
        {
            EnumType = enumType;
            for (var i = 0; i < values.Count; i++) values[i] = Default;
        }

        public Type EnumType { get; }
        protected override Enum Default => EnumType == null ? null : (Enum) Enum.GetValues(EnumType).GetValue(0);
    }

    public class BGFieldEnum : BGFieldEnumA { public BGFieldEnum(BGMetaEntity meta, string name, Type enumType) : base(meta, name, enumType) { } }
    public class BGFieldEnumByte : BGFieldEnumA { public BGFieldEnumByte(BGMetaEntity meta, string name, Type enumType) : base(meta, name, enumType) { } }
    public class BGFieldEnumShort : BGFieldEnumA { public BGFieldEnumShort(BGMetaEntity meta, string name, Type enumType) : base(meta, name, enumType) { } }

    public class BGFieldEnumList : BGFieldA<List<Enum>>, BGFieldEnumI
    {
        public BGFieldEnumList(BGMetaEntity meta, string name, Type enumType) : base(meta, name) { EnumType = enumType; }
        public Type EnumType { get; }
    }

    public class BGFieldListInt : BGFieldA<List<int>> { public BGFieldListInt(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldListLong : BGFieldA<List<long>> { public BGFieldListLong(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldListFloat : BGFieldA<List<float>> { public BGFieldListFloat(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldListDouble : BGFieldA<List<double>> { public BGFieldListDouble(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldListString : BGFieldA<List<string>> { public BGFieldListString(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldListVector2 : BGFieldA<List<Vector2>> { public BGFieldListVector2(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldListVector3 : BGFieldA<List<Vector3>> { public BGFieldListVector3(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldListVector4 : BGFieldA<List<Vector4>> { public BGFieldListVector4(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldListQuaternion : BGFieldA<List<Quaternion>> { public BGFieldListQuaternion(BGMetaEntity meta, string name) : base(meta, name) { } }

    public abstract class BGFieldCachedStructNullableA<T> : BGFieldA<T?> where T : struct
    {
        protected BGFieldCachedStructNullableA(BGMetaEntity meta, string name) : base(meta, name) { }
    }

    public class BGFieldBoolNullable : BGFieldCachedStructNullableA<bool> { public BGFieldBoolNullable(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldIntNullable : BGFieldCachedStructNullableA<int> { public BGFieldIntNullable(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldLongNullable : BGFieldCachedStructNullableA<long> { public BGFieldLongNullable(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldFloatNullable : BGFieldCachedStructNullableA<float> { public BGFieldFloatNullable(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldDoubleNullable : BGFieldCachedStructNullableA<double> { public BGFieldDoubleNullable(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldColorNullable : BGFieldCachedStructNullableA<Color> { public BGFieldColorNullable(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldQuaternionNullable : BGFieldCachedStructNullableA<Quaternion> { public BGFieldQuaternionNullable(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldVector2Nullable : BGFieldCachedStructNullableA<Vector2> { public BGFieldVector2Nullable(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldVector3Nullable : BGFieldCachedStructNullableA<Vector3> { public BGFieldVector3Nullable(BGMetaEntity meta, string name) : base(meta, name) { } }
    public class BGFieldVector4Nullable : BGFieldCachedStructNullableA<Vector4> { public BGFieldVector4Nullable(BGMetaEntity meta, string name) : base(meta, name) { } }

    public class BGFieldRelationSingle : BGFieldA<BGEntity>
    {
        public BGFieldRelationSingle(BGMetaEntity meta, string name, BGMetaEntity relatedMeta) : base(meta, name) { Related.Add(relatedMeta); }
        public BGMetaEntity RelatedMeta => Related[0];
        public override void FromString(int entityIndex, string text) => this[entityIndex] = string.IsNullOrEmpty(text) ? null : RelatedMeta.GetEntity(text);
    }

    public class BGFieldRelationMultiple : BGFieldA<List<BGEntity>>
    {
        public BGFieldRelationMultiple(BGMetaEntity meta, string name, BGMetaEntity relatedMeta) : base(meta, name) { Related.Add(relatedMeta); }
        public BGMetaEntity RelatedMeta => Related[0];
    }

    public class BGFieldManyRelationsSingle : BGFieldA<BGEntity>
    {
        public BGFieldManyRelationsSingle(BGMetaEntity meta, string name, params BGMetaEntity[] relatedMetas) : base(meta, name) { Related.AddRange(relatedMetas); }
        public List<BGMetaEntity> RelatedMetas => Related;
    }

    public class BGFieldManyRelationsMultiple : BGFieldA<List<BGEntity>>
    {
        public BGFieldManyRelationsMultiple(BGMetaEntity meta, string name, params BGMetaEntity[] relatedMetas) : base(meta, name) { Related.AddRange(relatedMetas); }
        public List<BGMetaEntity> RelatedMetas => Related;
    }

    public class BGFieldNested : BGField
    {
        public BGFieldNested(BGMetaEntity meta, string name, BGMetaEntity relatedMeta) : base(meta, name) { Related.Add(relatedMeta); }
        public BGMetaEntity RelatedMeta => Related[0];
        public BGFieldRelationSingle OwnerRelation => ((BGMetaNested) RelatedMeta).OwnerRelation;

        public List<BGEntity> this[int entityIndex]
        {
            get
            {
                var owner = Meta.GetEntity(entityIndex);
                var relation = OwnerRelation;
                return RelatedMeta.FindEntities(e => relation[e.Index] == owner);
            }
        }

        public override object GetValue(int entityIndex) => this[entityIndex];
        public override void SetValue(int entityIndex, object value) { }
    }
}
