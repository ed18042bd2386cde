// Stands in for LINQ to SQL's runtime (System.Data.Linq), which stores rows in PostgreSQL through the
// DbConnection it is handed. This file: RefreshMode, ConflictMode, ChangeConflictException, Binary.
using System;
using System.Linq;

namespace System.Data.Linq
{
    public enum RefreshMode { KeepCurrentValues, KeepChanges, OverwriteCurrentValues }

    public enum ConflictMode { FailOnFirstConflict, ContinueOnConflict }

    /// <summary>An UPDATE or DELETE found no row for an entity this context loaded.</summary>
    [Serializable]
    public class ChangeConflictException : Exception
    {
        public ChangeConflictException() : base("Row not found or changed.") { }
        public ChangeConflictException(string message) : base(message) { }
        public ChangeConflictException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Immutable byte array (bytea columns).</summary>
    [Serializable]
    public sealed class Binary : IEquatable<Binary>
    {
        private readonly byte[] bytes;

        public Binary(byte[] value)
        {
            bytes = value == null ? new byte[0] : (byte[])value.Clone();
        }

        public int Length { get { return bytes.Length; } }

        public byte[] ToArray() { return (byte[])bytes.Clone(); }

        public static implicit operator Binary(byte[] value) { return value == null ? null : new Binary(value); }

        public bool Equals(Binary other) { return (object)other != null && bytes.SequenceEqual(other.bytes); }

        public override bool Equals(object obj) { return Equals(obj as Binary); }

        public override int GetHashCode()
        {
            int h = 17;
            foreach (byte b in bytes) h = h * 31 + b;
            return h;
        }

        public static bool operator ==(Binary a, Binary b)
        {
            return ReferenceEquals(a, b) || ((object)a != null && a.Equals(b));
        }

        public static bool operator !=(Binary a, Binary b) { return !(a == b); }

        public override string ToString() { return "\"" + Convert.ToBase64String(bytes) + "\""; }
    }
}
