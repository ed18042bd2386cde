// Stands in for LINQ to SQL's runtime (System.Data.Linq), which stores rows in PostgreSQL through the
// DbConnection it is handed. This file: the mapping read from the attributes, name quoting and value
// conversion between CLR members and database values.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace System.Data.Linq
{
    internal sealed class MetaColumn
    {
        internal string Member;
        internal string Name;      // lower-cased column name, unquoted
        internal string Quoted;
        internal Type Type;
        internal bool IsKey, IsGenerated, SyncOnInsert;
        private FieldInfo field;
        private PropertyInfo property;

        internal MetaColumn(MemberInfo member, ColumnAttribute a, Type declaring)
        {
            Member = member.Name;
            // Names are lower-cased and double-quoted, e.g. [CDMS_Code] becomes "cdms_code", where
            // LINQ to SQL's SQL Server provider keeps the case and quotes with brackets.
            Name = (a.Name ?? member.Name).Trim('[', ']', '"').ToLowerInvariant();
            Quoted = "\"" + Name + "\"";
            IsKey = a.IsPrimaryKey;
            IsGenerated = a.IsDbGenerated;
            SyncOnInsert = a.IsDbGenerated || a.AutoSync == AutoSync.OnInsert || a.AutoSync == AutoSync.Always;
            MemberInfo store = a.Storage != null ? MetaType.FindMember(declaring, a.Storage) : member;
            if (store == null) throw new InvalidOperationException("Storage member " + a.Storage + " not found on " + declaring.Name);
            field = store as FieldInfo;
            property = store as PropertyInfo;
            Type = field != null ? field.FieldType : property.PropertyType;
        }

        internal object Get(object entity) { return field != null ? field.GetValue(entity) : property.GetValue(entity, null); }

        internal void SetRaw(object entity, object value)
        {
            if (field != null) field.SetValue(entity, value); else property.SetValue(entity, value, null);
        }

        internal void SetFromDb(object entity, object dbValue) { SetRaw(entity, MetaType.FromDb(dbValue, Type)); }
    }

    internal sealed class MetaAssociation
    {
        internal FieldInfo Storage;
        internal Type Other;
        internal bool IsSet, IsForeignKey;
        internal string[] ThisKey, OtherKey;
    }

    internal sealed class MetaType
    {
        private static readonly ConcurrentDictionary<Type, MetaType> cache = new ConcurrentDictionary<Type, MetaType>();
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal Type Type;
        internal string Table;    // quoted, e.g. "dbo"."cdms_storage"
        internal List<MetaColumn> Columns = new List<MetaColumn>();
        internal MetaColumn[] Keys;
        internal List<MetaAssociation> Associations = new List<MetaAssociation>();

        internal static MetaType Get(Type t)
        {
            return cache.GetOrAdd(t, x => new MetaType(x));
        }

        /// <summary>The mapping of an entity type, or null for a type without [Table].</summary>
        internal static MetaType TryGet(Type t)
        {
            return t.GetCustomAttributes(typeof(TableAttribute), true).Length == 0 ? null : Get(t);
        }

        private MetaType(Type t)
        {
            Type = t;
            var ta = (TableAttribute)t.GetCustomAttributes(typeof(TableAttribute), true).FirstOrDefault();
            Table = Quote(ta != null && ta.Name != null ? ta.Name : t.Name);
            var assoc = new List<KeyValuePair<MemberInfo, AssociationAttribute>>();
            for (Type d = t; d != null && d != typeof(object); d = d.BaseType)
            {
                foreach (var m in d.GetFields(All).Cast<MemberInfo>().Concat(d.GetProperties(All)))
                {
                    var ca = (ColumnAttribute)Attribute.GetCustomAttribute(m, typeof(ColumnAttribute), false);
                    if (ca != null && !Columns.Any(c => c.Member == m.Name)) Columns.Add(new MetaColumn(m, ca, d));
                    var aa = (AssociationAttribute)Attribute.GetCustomAttribute(m, typeof(AssociationAttribute), false);
                    if (aa != null) assoc.Add(new KeyValuePair<MemberInfo, AssociationAttribute>(m, aa));
                }
            }
            Keys = Columns.Where(c => c.IsKey).ToArray();
            foreach (var p in assoc)
            {
                var store = FindMember(p.Key.DeclaringType, p.Value.Storage ?? p.Key.Name) as FieldInfo;
                if (store == null || !store.FieldType.IsGenericType) continue;
                var def = store.FieldType.GetGenericTypeDefinition();
                if (def != typeof(EntityRef<>) && def != typeof(EntitySet<>)) continue;
                Associations.Add(new MetaAssociation
                {
                    Storage = store,
                    Other = store.FieldType.GetGenericArguments()[0],
                    IsSet = def == typeof(EntitySet<>),
                    IsForeignKey = p.Value.IsForeignKey,
                    ThisKey = Split(p.Value.ThisKey),
                    OtherKey = Split(p.Value.OtherKey)
                });
            }
        }

        private static string[] Split(string keys)
        {
            return keys == null ? null : keys.Split(',').Select(k => k.Trim()).ToArray();
        }

        internal static MemberInfo FindMember(Type t, string name)
        {
            for (Type d = t; d != null; d = d.BaseType)
            {
                MemberInfo m = (MemberInfo)d.GetField(name, All) ?? d.GetProperty(name, All);
                if (m != null) return m;
            }
            return null;
        }

        /// <summary>"dbo.CDMS_Storage" -> "dbo"."cdms_storage" (what PostgreSQL makes of the unquoted names).</summary>
        internal static string Quote(string name)
        {
            return string.Join(".", name.Split('.').Select(p => "\"" + p.Trim().Trim('[', ']', '"').ToLowerInvariant() + "\""));
        }

        internal MetaColumn Column(string member)
        {
            var c = Columns.FirstOrDefault(x => x.Member == member);
            if (c == null) throw new InvalidOperationException("No mapped member " + member + " on " + Type.Name);
            return c;
        }

        internal string SelectList { get { return string.Join(", ", Columns.Select(c => c.Quoted)); } }

        /// <summary>Identity-map key of an entity, or null when the type has no primary key.</summary>
        internal object KeyOf(object entity)
        {
            if (Keys.Length == 0) return null;
            if (Keys.Length == 1) return Keys[0].Get(entity);
            return string.Join("\u0001", Keys.Select(k => Convert.ToString(k.Get(entity), CultureInfo.InvariantCulture)));
        }

        internal static object FromDb(object v, Type t)
        {
            var u = Nullable.GetUnderlyingType(t) ?? t;
            // A database NULL read into a non-nullable value type becomes that type's default here
            // (0, false, DateTime.MinValue), whereas LINQ to SQL throws InvalidOperationException
            // for such a member.
            if (v == null || v is DBNull) return t.IsValueType && u == t ? Activator.CreateInstance(t) : null;
            if (u.IsEnum)
                return v is string ? Enum.Parse(u, (string)v) : Enum.ToObject(u, Convert.ChangeType(v, Enum.GetUnderlyingType(u), CultureInfo.InvariantCulture));
            if (u.IsInstanceOfType(v)) return v;
            if (u == typeof(Binary)) return new Binary((byte[])v);
            if (u == typeof(Guid)) return v is byte[] ? new Guid((byte[])v) : Guid.Parse(v.ToString());
            if (u == typeof(string)) return Convert.ToString(v, CultureInfo.InvariantCulture);
            if (u == typeof(char)) return v.ToString()[0];
            if (u == typeof(TimeSpan) && v is DateTime) return ((DateTime)v).TimeOfDay;
            return Convert.ChangeType(v, u, CultureInfo.InvariantCulture);
        }

        internal static object ToDb(object v)
        {
            if (v == null) return DBNull.Value;
            if (v is Enum) return Convert.ChangeType(v, Enum.GetUnderlyingType(v.GetType()), CultureInfo.InvariantCulture);
            if (v is Binary) return ((Binary)v).ToArray();
            if (v is char) return v.ToString();
            return v;
        }
    }
}
