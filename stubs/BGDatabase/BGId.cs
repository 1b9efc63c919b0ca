// Working replacement of the core database library (outside code that no registry serves): the id value.
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    [Serializable]
    public struct BGId : IEquatable<BGId>
    {
        [SerializeField] private string id;

        public BGId(string id) { this.id = id; }
        public static BGId Empty => default;
        public static BGId NewId => new BGId(Guid.NewGuid().ToString("N"));
        public static BGId Parse(string s) => new BGId(s);

        private string Key => id ?? "";
        public bool Equals(BGId other) => Key == other.Key;
        public override bool Equals(object obj) => obj is BGId other && Equals(other);
        public override int GetHashCode() => Key.GetHashCode();
        public static bool operator ==(BGId a, BGId b) => a.Equals(b);
        public static bool operator !=(BGId a, BGId b) => !a.Equals(b);
        public override string ToString() => Key;
    }
}
