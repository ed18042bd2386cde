// Stands in for LINQ to SQL's runtime (System.Data.Linq), which stores rows in PostgreSQL through the
// DbConnection it is handed. This file: change tracking, SubmitChanges and Refresh.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace System.Data.Linq
{
    internal enum EntityState { Unchanged, Modified, New, Deleted }

    internal sealed class TrackedEntity
    {
        internal object Entity;
        internal MetaType Meta;
        internal EntityState State;
        internal object[] Original;   // column values before the first change
    }

    public partial class DataContext
    {
        private readonly Dictionary<object, TrackedEntity> tracked = new Dictionary<object, TrackedEntity>(new ReferenceComparer());
        private readonly List<TrackedEntity> changes = new List<TrackedEntity>();   // inserts and deletes, in call order
        private readonly List<TrackedEntity> modified = new List<TrackedEntity>();
        private ChangeConflictCollection changeConflicts;

        /// <summary>The entities whose UPDATE or DELETE matched no row in the last SubmitChanges.</summary>
        public ChangeConflictCollection ChangeConflicts
        {
            get { return changeConflicts ?? (changeConflicts = new ChangeConflictCollection(this)); }
        }

        /// <summary>The entities that the next SubmitChanges inserts, updates and deletes.</summary>
        public ChangeSet GetChangeSet()
        {
            lock (sync)
            {
                Func<EntityState, IList<object>> of = s => changes.Concat(modified).Where(t => t.State == s).Select(t => t.Entity).Distinct(new ReferenceComparer()).ToList();
                return new ChangeSet { Inserts = of(EntityState.New), Updates = of(EntityState.Modified), Deletes = of(EntityState.Deleted) };
            }
        }

        /// <summary>A row that is gone drops the entity from tracking; otherwise it is refreshed with the mode.</summary>
        internal void Resolve(TrackedEntity t, RefreshMode mode)
        {
            lock (sync)
            {
                string[] names;
                if (Rows("SELECT 1 FROM " + t.Meta.Table + KeyWhere(t, 0), KeyValues(t), out names).Count == 0) Untrack(t);
                else Refresh(mode, t.Entity);
            }
        }

        private TrackedEntity Track(object entity, MetaType meta, EntityState state)
        {
            var t = new TrackedEntity { Entity = entity, Meta = meta, State = state };
            tracked[entity] = t;
            // An entity that doesn't implement INotifyPropertyChanging is never marked Modified in
            // this stub, so changes to it are not written by SubmitChanges. LINQ to SQL instead
            // keeps a copy of such an entity's loaded values and finds its changes by comparing
            // them at SubmitChanges.
            var npc = entity as INotifyPropertyChanging;
            if (npc != null) npc.PropertyChanging += OnPropertyChanging;
            return t;
        }

        private void Untrack(TrackedEntity t)
        {
            tracked.Remove(t.Entity);
            changes.Remove(t);
            modified.Remove(t);
            var npc = t.Entity as INotifyPropertyChanging;
            if (npc != null) npc.PropertyChanging -= OnPropertyChanging;
            var key = t.Meta.KeyOf(t.Entity);
            object found;
            if (key != null && Map(t.Meta).TryGetValue(key, out found) && ReferenceEquals(found, t.Entity)) Map(t.Meta).Remove(key);
        }

        private void OnPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            lock (sync)
            {
                TrackedEntity t;
                if (!tracked.TryGetValue(sender, out t) || t.State != EntityState.Unchanged) return;
                t.Original = Snapshot(t);
                t.State = EntityState.Modified;
                modified.Add(t);
            }
        }

        private static object[] Snapshot(TrackedEntity t) { return t.Meta.Columns.Select(c => c.Get(t.Entity)).ToArray(); }

        internal void TrackInsert(object entity)
        {
            lock (sync)
            {
                TrackedEntity t;
                if (!tracked.TryGetValue(entity, out t))
                    changes.Add(Track(entity, MetaType.Get(entity.GetType()), EntityState.New));
                else if (t.State == EntityState.Deleted)
                {
                    // Inserting an entity that is pending delete cancels the delete.
                    changes.Remove(t);
                    t.State = t.Original != null ? EntityState.Modified : EntityState.Unchanged;
                    if (t.State == EntityState.Modified && !modified.Contains(t)) modified.Add(t);
                }
                else if (t.State != EntityState.New)
                    throw new InvalidOperationException("Cannot add an entity that already exists.");
            }
        }

        internal void TrackDelete(object entity)
        {
            lock (sync)
            {
                TrackedEntity t;
                if (!tracked.TryGetValue(entity, out t))
                    throw new InvalidOperationException("Cannot remove an entity that has not been attached.");
                if (t.State == EntityState.New) Untrack(t);
                else if (t.State != EntityState.Deleted)
                {
                    t.State = EntityState.Deleted;
                    changes.Add(t);
                }
            }
        }

        public void SubmitChanges() { SubmitChanges(ConflictMode.FailOnFirstConflict); }

        /// <summary>Inserts, updates and deletes the pending changes in one transaction.</summary>
        public void SubmitChanges(ConflictMode failureMode)
        {
            lock (sync)
            {
                var inserts = changes.Where(t => t.State == EntityState.New).ToList();
                var updates = modified.Where(t => t.State == EntityState.Modified).ToList();
                var deletes = changes.Where(t => t.State == EntityState.Deleted).ToList();
                bool opened = connection.State != ConnectionState.Open;
                if (opened) connection.Open();
                transaction = connection.BeginTransaction();
                try
                {
                    var conflicts = ChangeConflicts.Items;
                    conflicts.Clear();
                    foreach (var t in inserts) Insert(t);
                    foreach (var t in updates)
                        if (conflicts.Count == 0 || failureMode == ConflictMode.ContinueOnConflict)
                            if (!Update(t)) conflicts.Add(t);
                    foreach (var t in deletes)
                        if (conflicts.Count == 0 || failureMode == ConflictMode.ContinueOnConflict)
                            if (NonQuery("DELETE FROM " + t.Meta.Table + KeyWhere(t, 0), KeyValues(t)) == 0) conflicts.Add(t);
                    if (conflicts.Count > 0) throw new ChangeConflictException(conflicts.Count + " of the updates failed: row not found or changed.");
                    transaction.Commit();
                }
                catch
                {
                    try { transaction.Rollback(); } catch { }
                    throw;
                }
                finally
                {
                    transaction.Dispose();
                    transaction = null;
                    if (opened) connection.Close();
                }
                foreach (var t in inserts)
                {
                    t.State = EntityState.Unchanged;
                    var key = t.Meta.KeyOf(t.Entity);
                    if (key != null) Map(t.Meta)[key] = t.Entity;
                    SetDeferredSources(t.Entity, t.Meta);
                }
                foreach (var t in updates)
                {
                    t.State = EntityState.Unchanged;
                    t.Original = null;
                }
                foreach (var t in deletes) Untrack(t);
                changes.Clear();
                modified.Clear();
            }
        }

        private void Insert(TrackedEntity t)
        {
            var meta = t.Meta;
            // A foreign key follows the entity assigned to its association (its identity may be new).
            foreach (var a in meta.Associations.Where(x => x.IsForeignKey && !x.IsSet && x.ThisKey != null))
            {
                var holder = (IDeferredAssociation)a.Storage.GetValue(t.Entity);
                if (!holder.HasValue || holder.Value == null || !tracked.ContainsKey(holder.Value)) continue;
                var other = MetaType.Get(a.Other);
                var otherCols = a.OtherKey != null ? a.OtherKey.Select(other.Column).ToArray() : other.Keys;
                for (int i = 0; i < a.ThisKey.Length; i++)
                {
                    var c = meta.Column(a.ThisKey[i]);
                    c.SetRaw(t.Entity, MetaType.FromDb(MetaType.ToDb(otherCols[i].Get(holder.Value)), c.Type));
                }
            }
            var cols = meta.Columns.Where(c => !c.IsGenerated).ToList();
            if (meta.Keys.Length > 0 && !meta.Keys.Any(c => c.IsGenerated))
            {
                var key = meta.KeyOf(t.Entity);
                object held;
                if (key != null && Map(meta).TryGetValue(key, out held) && held != t.Entity) throw new DuplicateKeyException(t.Entity);
            }
            var back = meta.Columns.Where(c => c.SyncOnInsert).ToList();
            var sql = "INSERT INTO " + meta.Table + (cols.Count == 0 ? " DEFAULT VALUES" :
                " (" + string.Join(", ", cols.Select(c => c.Quoted)) + ") VALUES (" + string.Join(", ", cols.Select((c, i) => "@p" + i)) + ")");
            var values = cols.Select(c => c.Get(t.Entity)).ToList();
            if (back.Count == 0)
            {
                NonQuery(sql, values);
                return;
            }
            string[] names;
            var row = Rows(sql + " RETURNING " + string.Join(", ", back.Select(c => c.Quoted)), values, out names)[0];
            for (int i = 0; i < back.Count; i++) back[i].SetFromDb(t.Entity, row[i]);
        }

        /// <summary>UPDATE of the non-key, non-generated columns changed since loaded (as LINQ to SQL
        /// does); false when no row matched.</summary>
        private bool Update(TrackedEntity t)
        {
            var meta = t.Meta;
            if (meta.Keys.Length == 0) throw new InvalidOperationException("Cannot update " + meta.Type.Name + ": it has no primary key.");
            var cols = meta.Columns.Where((c, i) => !c.IsKey && !c.IsGenerated && (t.Original == null || !Equals(c.Get(t.Entity), t.Original[i]))).ToList();
            if (cols.Count == 0) return true;
            var values = cols.Select(c => c.Get(t.Entity)).ToList();
            // The WHERE matches the key alone, as the DELETE in SubmitChanges does, so a row that
            // another writer changed is still updated and counts as a conflict only when no row
            // has the key. LINQ to SQL also compares the loaded values of the UpdateCheck.Always
            // columns (the default), or of the version column, and reports a changed row as a
            // conflict.
            var sql = "UPDATE " + meta.Table + " SET " + string.Join(", ", cols.Select((c, i) => c.Quoted + " = @p" + i)) + KeyWhere(t, cols.Count);
            return NonQuery(sql, values.Concat(KeyValues(t)).ToList()) > 0;
        }

        private static string KeyWhere(TrackedEntity t, int first)
        {
            return " WHERE " + string.Join(" AND ", t.Meta.Keys.Select((k, i) => k.Quoted + " = @p" + (first + i)));
        }

        /// <summary>Key values as loaded (before any local change).</summary>
        private static List<object> KeyValues(TrackedEntity t)
        {
            return t.Meta.Keys.Select(k => t.Original != null ? t.Original[t.Meta.Columns.IndexOf(k)] : k.Get(t.Entity)).ToList();
        }

        public void Refresh(RefreshMode mode, IEnumerable entities)
        {
            foreach (var e in entities) Refresh(mode, e);
        }

        /// <summary>Reads the entity's row again by key; local changes survive unless mode is OverwriteCurrentValues.</summary>
        public void Refresh(RefreshMode mode, object entity)
        {
            if (entity is IEnumerable && !(entity is string))
            {
                Refresh(mode, (IEnumerable)entity);
                return;
            }
            lock (sync)
            {
                TrackedEntity t;
                tracked.TryGetValue(entity, out t);
                if (t != null && t.State == EntityState.New) return;
                // An entity this context doesn't track is still read and overwritten here. LINQ to
                // SQL throws InvalidOperationException for an object it doesn't recognise.
                var probe = t ?? new TrackedEntity { Entity = entity, Meta = MetaType.Get(entity.GetType()) };
                var meta = probe.Meta;
                string[] names;
                var rows = Rows("SELECT " + meta.SelectList + " FROM " + meta.Table + KeyWhere(probe, 0), KeyValues(probe), out names);
                if (rows.Count == 0) throw new ChangeConflictException("Row not found: the entity was deleted.");
                var db = meta.Columns.Select((c, i) => MetaType.FromDb(rows[0][i], c.Type)).ToArray();
                var current = Snapshot(probe);
                bool kept = false;
                for (int i = 0; i < db.Length; i++)
                {
                    bool changed = mode == RefreshMode.KeepCurrentValues
                        || (mode == RefreshMode.KeepChanges && t != null && t.Original != null && !Equals(current[i], t.Original[i]));
                    if (changed) kept |= !Equals(current[i], db[i]);
                    else meta.Columns[i].SetRaw(entity, db[i]);
                }
                if (t == null || t.State == EntityState.Deleted) return;
                t.Original = kept ? db : null;
                t.State = kept ? EntityState.Modified : EntityState.Unchanged;
                if (kept && !modified.Contains(t)) modified.Add(t);
                if (!kept) modified.Remove(t);
            }
        }
    }

    public sealed class ChangeSet
    {
        public IList<object> Inserts { get; internal set; }
        public IList<object> Updates { get; internal set; }
        public IList<object> Deletes { get; internal set; }
    }

    public sealed class ChangeConflictCollection
    {
        private readonly DataContext context;
        internal readonly List<TrackedEntity> Items = new List<TrackedEntity>();

        internal ChangeConflictCollection(DataContext context) { this.context = context; }

        public int Count { get { return Items.Count; } }

        public void ResolveAll(RefreshMode mode)
        {
            foreach (var t in Items.ToList()) context.Resolve(t, mode);
            Items.Clear();
        }
    }
}
