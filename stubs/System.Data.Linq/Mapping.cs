// Stands in for LINQ to SQL's runtime (System.Data.Linq), which stores rows in PostgreSQL through the
// DbConnection it is handed. This file: the mapping attributes and enums of System.Data.Linq.Mapping.
using System;

namespace System.Data.Linq.Mapping
{
    public enum AutoSync { Default, Always, Never, OnInsert, OnUpdate }

    public enum UpdateCheck { Always, Never, WhenChanged }

    public abstract class DataAttribute : Attribute
    {
        public string Name { get; set; }
        public string Storage { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class TableAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class DatabaseAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class ColumnAttribute : DataAttribute
    {
        public ColumnAttribute() { CanBeNull = true; }
        public string DbType { get; set; }
        public string Expression { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsDbGenerated { get; set; }
        public bool IsVersion { get; set; }
        public bool IsDiscriminator { get; set; }
        public bool CanBeNull { get; set; }
        public UpdateCheck UpdateCheck { get; set; }
        public AutoSync AutoSync { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class AssociationAttribute : DataAttribute
    {
        public string ThisKey { get; set; }
        public string OtherKey { get; set; }
        public bool IsForeignKey { get; set; }
        public bool IsUnique { get; set; }
        public string DeleteRule { get; set; }
        public bool DeleteOnNull { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class FunctionAttribute : Attribute
    {
        public string Name { get; set; }
        public bool IsComposable { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false)]
    public sealed class ParameterAttribute : Attribute
    {
        public string Name { get; set; }
        public string DbType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ResultTypeAttribute : Attribute
    {
        public ResultTypeAttribute(Type type) { Type = type; }
        public Type Type { get; private set; }
    }

    /// <summary>Mapping comes from the attributes above; the designer hands one of these to the context.</summary>
    public abstract class MappingSource { }

    /// <summary>
    /// Has no members in this stub, whereas the library's AttributeMappingSource builds the mapping
    /// model from the attributes; here MetaType reads the attributes by reflection instead.
    /// </summary>
    public sealed class AttributeMappingSource : MappingSource { }
}

namespace System.Data.Linq.Provider
{
    // Only a `using` line names this namespace.
    internal static class NamespaceAnchor { }
}
