// Example: builds a sample database with one table per field kind (rows alpha, beta, gamma) and a nested table.
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Shape backs the plain enum and enum-list fields; Size and Level have byte and short
    /// underlying types for the enumByte and enumShort fields.
    /// </summary>
    public enum Shape { Circle, Square, Triangle, Star }
    public enum Size : byte { Small, Medium, Large, Huge }
    public enum Level : short { Low, Mid, High, Max }

    public static class SampleDatabase
    {
        /// <summary>
        /// Every table made by Table gets these rows in this order, and Set writes values by
        /// position, so the n-th value goes to the row at index n.
        /// </summary>
        private static readonly string[] Rows = { "alpha", "beta", "gamma" };

        private static BGMetaEntity Table(string name)
        {
            var meta = new BGMetaEntity(BGRepo.I, name);
            // Relies on each new table already having a field called "name"; the row name is
            // written at the index of the entity just created.
            foreach (var row in Rows) meta.GetField("name").SetValue(meta.NewEntity().Index, row);
            return meta;
        }

        /// <summary>
        /// Writes one value per row from index 0. Fewer values than rows leave the later rows as
        /// they were when the field was added, e.g. boolNullable gets alpha and beta only.
        /// </summary>
        private static void Set<T>(BGFieldA<T> field, params T[] values)
        {
            for (var i = 0; i < values.Length; i++) field[i] = values[i];
        }

        /// <summary>
        /// Builds a list from the given items; the element type comes from the arguments unless it
        /// is given explicitly.
        /// </summary>
        private static List<T> L<T>(params T[] items) => new List<T>(items);

        public static void Build()
        {
            // Every table below is added after this Clear call.
            BGRepo.I.Clear();

            var s = Table("Scalars");
            Set(new BGFieldInt(s, "int"), 1, 2, 3);
            Set(new BGFieldLong(s, "long"), 10L, 20L, 30L);
            Set(new BGFieldFloat(s, "float"), 1.5f, 2.25f, -3.75f);
            Set(new BGFieldDouble(s, "double"), 2.5, 0.1, -7.125);
            Set(new BGFieldDecimal(s, "decimal"), 3.5m, 4.25m, 99.99m);
            Set(new BGFieldString(s, "string"), "a", "b", "c");
            Set(new BGFieldText(s, "text"), "first", "second", "third");
            Set(new BGFieldBool(s, "bool"), true, false, true);

            var u = Table("Unity");
            Set(new BGFieldColor(u, "color"), new Color(1, 0, 0, 1), new Color(0, 1, 0, 0.5f), new Color(0.25f, 0.5f, 0.75f, 1));
            Set(new BGFieldKeyCode(u, "keyCode"), KeyCode.A, KeyCode.Space, KeyCode.F1);
            Set(new BGFieldVector2(u, "vector2"), new Vector2(1, 2), new Vector2(3, 4), new Vector2(-5, 6.5f));
            Set(new BGFieldVector3(u, "vector3"), new Vector3(1, 2, 3), new Vector3(4, 5, 6), new Vector3(-1, 0.5f, 7));
            Set(new BGFieldVector4(u, "vector4"), new Vector4(1, 2, 3, 4), new Vector4(5, 6, 7, 8), new Vector4(-1, -2, 0.5f, 9));
            Set(new BGFieldQuaternion(u, "quaternion"), new Quaternion(0, 0, 0, 1), new Quaternion(0.5f, 0.5f, 0.5f, 0.5f), new Quaternion(1, 0, 0, 0));
            Set(new BGFieldRect(u, "rect"), new Rect(1, 2, 3, 4), new Rect(5, 6, 7, 8), new Rect(-1, -2, 10, 20));
            Set(new BGFieldRay(u, "ray"), new Ray(new Vector3(1, 2, 3), new Vector3(0, 0, 1)), new Ray(new Vector3(0, 0, 0), new Vector3(1, 1, 0)), new Ray(new Vector3(-1, 0, 2), new Vector3(0, -3, 4)));
            Set(new BGFieldRay2d(u, "ray2d"), new Ray2D(new Vector2(1, 2), new Vector2(1, 0)), new Ray2D(new Vector2(3, 4), new Vector2(1, 1)), new Ray2D(new Vector2(-1, 5), new Vector2(0, -2)));
            Set(new BGFieldBounds(u, "bounds"), new Bounds(new Vector3(1, 2, 3), new Vector3(2, 2, 2)), new Bounds(new Vector3(0, 0, 0), new Vector3(4, 6, 8)), new Bounds(new Vector3(-1, 5, 0), new Vector3(1, 1, 1)));

            var e = Table("Enums");
            // Each enum field is given its enum type; alpha, beta and gamma hold Square, Triangle
            // and Star, so no row keeps the first member, Circle.
            Set(new BGFieldEnum(e, "enum", typeof(Shape)), Shape.Square, Shape.Triangle, Shape.Star);
            Set(new BGFieldEnumByte(e, "enumByte", typeof(Size)), Size.Medium, Size.Large, Size.Huge);
            Set(new BGFieldEnumShort(e, "enumShort", typeof(Level)), Level.Mid, Level.High, Level.Max);
            // The explicit Enum type argument matters: L(Shape.Square) would infer List<Shape>, a
            // different type from List<Enum>.
            Set(new BGFieldEnumList(e, "enumList", typeof(Shape)), L<Enum>(Shape.Square), L<Enum>(Shape.Triangle, Shape.Star), L<Enum>(Shape.Circle, Shape.Square, Shape.Star));

            var l = Table("Lists");
            Set(new BGFieldListInt(l, "listInt"), L(1, 2), L(3), L(4, 5, 6));
            Set(new BGFieldListLong(l, "listLong"), L(10L), L(20L, 30L), L(40L));
            Set(new BGFieldListFloat(l, "listFloat"), L(1.5f), L(2.5f, 3.5f), L(-4.25f));
            Set(new BGFieldListDouble(l, "listDouble"), L(0.1), L(0.2, 0.3), L(-0.4));
            Set(new BGFieldListString(l, "listString"), L("x"), L("y", "z"), L("w"));
            Set(new BGFieldListVector2(l, "listVector2"), L(new Vector2(1, 2)), L(new Vector2(3, 4), new Vector2(5, 6)), L(new Vector2(-1, -2)));
            Set(new BGFieldListVector3(l, "listVector3"), L(new Vector3(1, 2, 3)), L(new Vector3(4, 5, 6)), L(new Vector3(7, 8, 9), new Vector3(0, 1, 0)));
            Set(new BGFieldListVector4(l, "listVector4"), L(new Vector4(1, 2, 3, 4)), L(new Vector4(5, 6, 7, 8)), L(new Vector4(9, 8, 7, 6)));
            Set(new BGFieldListQuaternion(l, "listQuaternion"), L(new Quaternion(0, 0, 0, 1)), L(new Quaternion(1, 0, 0, 0)), L(new Quaternion(0, 1, 0, 0), new Quaternion(0, 0, 1, 0)));

            var n = Table("Nullables");
            // Several nullable columns get fewer than three values or a null in the middle. Int,
            // float, color and vector3 hold null at beta. Bool, long, double and vector2 leave
            // gamma as created, and quaternion and vector4 leave both beta and gamma.
            Set(new BGFieldBoolNullable(n, "boolNullable"), true, false);
            Set(new BGFieldIntNullable(n, "intNullable"), 5, null, 7);
            Set(new BGFieldLongNullable(n, "longNullable"), 50L, 60L);
            Set(new BGFieldFloatNullable(n, "floatNullable"), 0.5f, null, 1.25f);
            Set(new BGFieldDoubleNullable(n, "doubleNullable"), 0.25, 0.75);
            Set(new BGFieldColorNullable(n, "colorNullable"), new Color(0, 0, 1, 1), null, new Color(1, 1, 0, 1));
            Set(new BGFieldQuaternionNullable(n, "quaternionNullable"), new Quaternion(0, 0, 0, 1));
            Set(new BGFieldVector2Nullable(n, "vector2Nullable"), new Vector2(1, 1), new Vector2(2, 2));
            Set(new BGFieldVector3Nullable(n, "vector3Nullable"), new Vector3(1, 1, 1), null, new Vector3(3, 3, 3));
            Set(new BGFieldVector4Nullable(n, "vector4Nullable"), new Vector4(1, 1, 1, 1));

            var r = Table("Relations");
            // Row i of Relations points to row i of Scalars: alpha to alpha, beta to beta, gamma
            // to gamma.
            Set(new BGFieldRelationSingle(r, "relationSingle", s), s.GetEntity(0), s.GetEntity(1), s.GetEntity(2));
            // The lists per row are alpha {alpha}, beta {beta, gamma} and gamma {gamma, alpha},
            // all rows of Scalars.
            Set(new BGFieldRelationMultiple(r, "relationMultiple", s), L(s.GetEntity(0)), L(s.GetEntity(1), s.GetEntity(2)), L(s.GetEntity(2), s.GetEntity(0)));
            // One field may point into either related table: alpha refers to Scalars' gamma, while
            // beta and gamma refer to Enums' alpha and beta.
            Set(new BGFieldManyRelationsSingle(r, "manyRelationsSingle", s, e), s.GetEntity(2), e.GetEntity(0), e.GetEntity(1));
            // Lists may mix the two tables, as alpha's list does with a Scalars row and an Enums
            // row.
            Set(new BGFieldManyRelationsMultiple(r, "manyRelationsMultiple", s, e), L(s.GetEntity(0), e.GetEntity(2)), L(e.GetEntity(1)), L(s.GetEntity(1), e.GetEntity(0)));

            // The nested table Children is made with Relations as its owner table and "children"
            // as the second name.
            var children = new BGMetaNested(BGRepo.I, "Children", r, "children");
            // The count field is added before any child row exists.
            var count = new BGFieldInt(children, "count");
            for (var i = 1; i <= 2; i++)
            {
                // Both children are created with Relations' first row, alpha, as owner, so alpha
                // gets child1 and child2 with counts 1 and 2, while beta and gamma get none.
                var child = children.NewEntity(r.GetEntity(0));
                children.GetField("name").SetValue(child.Index, "child" + i);
                count[child.Index] = i;
            }

            // Ids made from the names, so that settings saved in one run find their tables in the next.
            foreach (var meta in BGRepo.I.FindMetas(null))
            {
                // Worked example: table Scalars gets an id built from "Scalars", and its field int
                // gets one built from "Scalars.int".
                meta.Id = new BGId(meta.Name);
                meta.ForEachField(field => field.Id = new BGId(meta.Name + "." + field.Name));
            }
        }
    }
}
