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

    /// <summary>A foreign key was set while its association already holds an entity.</summary>
    [Serializable]
    public class ForeignKeyReferenceAlreadyHasValueException : InvalidOperationException
    {
        public ForeignKeyReferenceAlreadyHasValueException() : base("Operation is not valid due to the current state of the object.") { }
    }

    /// <summary>An inserted entity has the key of an entity the context already holds.</summary>
    [Serializable]
    public class DuplicateKeyException : InvalidOperationException
    {
        public DuplicateKeyException(object duplicate) : base("Cannot add an entity with a key that is already in use.") { Object = duplicate; }
        public object Object { get; private set; }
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
