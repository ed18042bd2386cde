// Stands in for LINQ to SQL's runtime (System.Data.Linq), which stores rows in PostgreSQL through the
// DbConnection it is handed. This file: DataContext (tables, identity map, SQL execution, ExecuteQuery).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.Data.Linq
{
    public partial class DataContext : IDisposable
    {
        private readonly DbConnection connection;
        private readonly Dictionary<Type, object> tables = new Dictionary<Type, object>();
        private readonly Dictionary<Type, Dictionary<object, object>> identity = new Dictionary<Type, Dictionary<object, object>>();
        private readonly ThreadLocal<Dictionary<MetaType, List<object>>> scope = new ThreadLocal<Dictionary<MetaType, List<object>>>();
        private readonly object sync = new object();
        private DbTransaction transaction;
        internal readonly QueryProvider Provider;

        public DataContext(IDbConnection connection) : this(connection, null) { }

        public DataContext(IDbConnection connection, MappingSource mapping)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = (DbConnection)connection;
            // The mapping argument is ignored, and mapping is read from the entity types. LINQ to
            // SQL takes its table and column mapping from the MappingSource, and uses attribute
            // mapping only when it is null.
            Provider = new QueryProvider(this);
        }

        public DbConnection Connection { get { return connection; } }

        public Table<TEntity> GetTable<TEntity>() where TEntity : class
        {
            lock (sync)
            {
                object t;
                if (!tables.TryGetValue(typeof(TEntity), out t)) tables[typeof(TEntity)] = t = new Table<TEntity>(this);
                return (Table<TEntity>)t;
            }
        }

        /// <summary>Runs SQL whose {0},{1}... are the given arguments (as parameters); rows map to TResult by column name.</summary>
        public IEnumerable<TResult> ExecuteQuery<TResult>(string query, params object[] parameters)
        {
            lock (sync)
            {
                string[] names;
                // All rows are read here into lists that can be enumerated any number of times.
                // LINQ to SQL streams the rows from the open reader, and its result can be
                // enumerated only once.
                var rows = Rows(Placeholders(query), parameters, out names);
                var t = typeof(TResult);
                var meta = MetaType.TryGet(t);
                if (meta != null)
                {
                    var cols = names.Select(n => meta.Columns.FirstOrDefault(c => c.Name == n.ToLowerInvariant())).ToArray();
                    return rows.Select(r => (TResult)Materialize(meta, cols, r)).ToList();
                }
                var u = Nullable.GetUnderlyingType(t) ?? t;
                if (u.IsPrimitive || u.IsEnum || u == typeof(string) || u == typeof(decimal) || u == typeof(DateTime) || u == typeof(Guid) || u == typeof(Binary) || u == typeof(byte[]))
                    return rows.Select(r => (TResult)MetaType.FromDb(r[0], t)).ToList();
                const BindingFlags pub = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
                var members = names.Select(n => (MemberInfo)t.GetProperty(n, pub) ?? t.GetField(n, pub)).ToArray();
                return rows.Select(r =>
                {
                    var o = (TResult)Create(t);
                    for (int i = 0; i < members.Length; i++)
                    {
                        var p = members[i] as PropertyInfo;
                        if (p != null && p.CanWrite) p.SetValue(o, MetaType.FromDb(r[i], p.PropertyType), null);
                        var f = members[i] as FieldInfo;
                        if (f != null) f.SetValue(o, MetaType.FromDb(r[i], f.FieldType));
                    }
                    return o;
                }).ToList();
            }
        }

        /// <summary>Runs SQL whose {0},{1}... are the given arguments (as parameters); returns the affected row count.</summary>
        public int ExecuteCommand(string command, params object[] parameters)
        {
            lock (sync) return NonQuery(Placeholders(command), parameters);
        }

        /// <summary>
        /// Does nothing here. LINQ to SQL's Dispose also marks the context as disposed, so later
        /// calls on it throw ObjectDisposedException.
        /// </summary>
        public void Dispose() { }

        private static string Placeholders(string sql)
        {
            return Regex.Replace(sql, @"\{(\d+)\}", "@p$1");
        }

        /// <summary>
        /// As LINQ to SQL does with a connection handed to it closed: it is opened for each operation
        /// and closed after it (back to the provider's pool), so no context holds a connection.
        /// </summary>
        private T Open<T>(Func<T> operation)
        {
            bool opened = connection.State != ConnectionState.Open;
            if (opened) connection.Open();
            try
            {
                return operation();
            }
            finally
            {
                if (opened) connection.Close();
            }
        }

        private DbCommand Command(string sql, IList<object> args)
        {
            var cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = transaction;
            for (int i = 0; args != null && i < args.Count; i++)
            {
                var p = cmd.CreateParameter();
                p.ParameterName = "p" + i;
                p.Value = MetaType.ToDb(args[i]);
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        internal int NonQuery(string sql, IList<object> args)
        {
            return Open(() => { using (var cmd = Command(sql, args)) return cmd.ExecuteNonQuery(); });
        }

        /// <summary>All rows of a query, read before anything is materialised.</summary>
        internal List<object[]> Rows(string sql, IList<object> args, out string[] names)
        {
            var rows = new List<object[]>();
            names = Open(() =>
            {
                using (var cmd = Command(sql, args))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var r = new object[reader.FieldCount];
                        reader.GetValues(r);
                        rows.Add(r);
                    }
                    return Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
                }
            });
            return rows;
        }

        /// <summary>Rows of a mapped table, optionally where the given columns equal the given values.</summary>
        internal List<object> Load(MetaType meta, MetaColumn[] where = null, object[] values = null)
        {
            lock (sync)
            {
                var sql = "SELECT " + meta.SelectList + " FROM " + meta.Table;
                if (where != null)
                    sql += " WHERE " + string.Join(" AND ", where.Select((c, i) => c.Quoted + " = @p" + i));
                string[] names;
                var cols = meta.Columns.ToArray();
                return Rows(sql, values, out names).Select(r => Materialize(meta, cols, r)).ToList();
            }
        }

        /// <summary>All rows of a table; within one query execution (per thread) a table is read once.</summary>
        internal List<object> LoadAll(MetaType meta)
        {
            var cache = scope.Value;
            List<object> list;
            if (cache != null && cache.TryGetValue(meta, out list)) return list;
            list = Load(meta);
            if (cache != null) cache[meta] = list;
            return list;
        }

        internal T InScope<T>(Func<T> run)
        {
            if (scope.Value != null) return run();
            scope.Value = new Dictionary<MetaType, List<object>>();
            try { return run(); }
            finally { scope.Value = null; }
        }

        private Dictionary<object, object> Map(MetaType meta)
        {
            Dictionary<object, object> map;
            if (!identity.TryGetValue(meta.Type, out map)) identity[meta.Type] = map = new Dictionary<object, object>();
            return map;
        }

        /// <summary>One object per primary key: a row already loaded gives the tracked object, whose
        /// columns take the row's values unless it has pending changes, so that a query's conditions
        /// see what the database holds (a row written through another context included).</summary>
        private object Materialize(MetaType meta, MetaColumn[] cols, object[] row)
        {
            object key = null;
            if (meta.Keys.Length > 0 && meta.Keys.All(k => Array.IndexOf(cols, k) >= 0))
            {
                var kv = meta.Keys.Select(k => MetaType.FromDb(row[Array.IndexOf(cols, k)], k.Type)).ToArray();
                key = kv.Length == 1 ? kv[0] : string.Join("\u0001", kv);
                object found;
                TrackedEntity t;
                if (key != null && Map(meta).TryGetValue(key, out found))
                {
                    // LINQ to SQL returns the cached object with the values it already holds, and
                    // only Refresh changes them. This stub instead copies the new row into an
                    // object that has no pending changes.
                    if (tracked.TryGetValue(found, out t) && t.State == EntityState.Unchanged)
                        for (int i = 0; i < cols.Length; i++)
                            if (cols[i] != null) cols[i].SetFromDb(found, row[i]);
                    return found;
                }
            }
            var entity = Create(meta.Type);
            for (int i = 0; i < cols.Length; i++)
                if (cols[i] != null) cols[i].SetFromDb(entity, row[i]);
            if (key != null)
            {
                Map(meta)[key] = entity;
                Track(entity, meta, EntityState.Unchanged);
            }
            SetDeferredSources(entity, meta);
            return entity;
        }

        private static object Create(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t);
        }

        /// <summary>Gives each not yet loaded or assigned EntityRef/EntitySet a source that loads its rows when first read.</summary>
        private void SetDeferredSources(object entity, MetaType meta)
        {
            foreach (var a in meta.Associations)
            {
                var holder = a.Storage.GetValue(entity) as IDeferredAssociation;
                if (holder == null || holder.HasValue) continue;
                var other = MetaType.Get(a.Other);
                var thisCols = a.ThisKey != null ? a.ThisKey.Select(meta.Column).ToArray() : meta.Keys;
                var otherCols = a.OtherKey != null ? a.OtherKey.Select(other.Column).ToArray() : other.Keys;
                var source = typeof(DataContext).GetMethod("Deferred", BindingFlags.Instance | BindingFlags.NonPublic)
                    .MakeGenericMethod(a.Other).Invoke(this, new object[] { entity, thisCols, other, otherCols });
                holder.SetSource((IEnumerable)source);
                if (!a.IsSet) a.Storage.SetValue(entity, holder);
            }
        }

        private IEnumerable<T> Deferred<T>(object owner, MetaColumn[] thisCols, MetaType other, MetaColumn[] otherCols)
        {
            var values = thisCols.Select(c => c.Get(owner)).ToArray();
            if (values.Any(v => v == null)) yield break;
            foreach (var e in Load(other, otherCols, values)) yield return (T)e;
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }
    }
}
