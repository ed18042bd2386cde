// Stands in for LINQ to SQL's runtime (System.Data.Linq), which stores rows in PostgreSQL through the
// DbConnection it is handed. This file: EntityRef<T> and EntitySet<T>, the association holders whose
// deferred source the DataContext sets when it loads or inserts an entity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Data.Linq
{
    /// <summary>What the DataContext needs of an association holder, without loading it.</summary>
    internal interface IDeferredAssociation
    {
        bool HasValue { get; }
        object Value { get; }
        void SetSource(IEnumerable source);
    }

    public struct EntityRef<TEntity> : IDeferredAssociation where TEntity : class
    {
        private IEnumerable<TEntity> source;
        private TEntity entity;
        private bool hasValue;

        public EntityRef(TEntity entity)
        {
            this.entity = entity;
            source = null;
            hasValue = true;
        }

        public EntityRef(IEnumerable<TEntity> source)
        {
            this.source = source;
            entity = null;
            hasValue = false;
        }

        public TEntity Entity
        {
            get
            {
                if (!hasValue && source != null)
                {
                    entity = source.SingleOrDefault();
                    source = null;
                    hasValue = true;
                }
                return entity;
            }
            set
            {
                entity = value;
                source = null;
                hasValue = true;
            }
        }

        public bool HasLoadedOrAssignedValue { get { return hasValue; } }

        bool IDeferredAssociation.HasValue { get { return hasValue; } }
        object IDeferredAssociation.Value { get { return entity; } }
        void IDeferredAssociation.SetSource(IEnumerable src) { source = (IEnumerable<TEntity>)src; }
    }

    public sealed class EntitySet<TEntity> : IList<TEntity>, IDeferredAssociation where TEntity : class
    {
        private readonly List<TEntity> items = new List<TEntity>();
        private readonly Action<TEntity> onAdd;
        private readonly Action<TEntity> onRemove;
        private IEnumerable<TEntity> source;
        private bool loaded;

        public EntitySet() { }

        public EntitySet(Action<TEntity> onAdd, Action<TEntity> onRemove)
        {
            this.onAdd = onAdd;
            this.onRemove = onRemove;
        }

        private List<TEntity> Items
        {
            get
            {
                if (!loaded && source != null)
                {
                    var src = source;
                    source = null;
                    foreach (var e in src)
                        if (!items.Contains(e)) items.Add(e);
                }
                loaded = true;
                return items;
            }
        }

        public bool HasLoadedOrAssignedValues { get { return loaded; } }

        public bool IsDeferred { get { return !loaded && source != null; } }

        /// <summary>Replaces the contents with the given entities (detaching the old ones).</summary>
        public void Assign(IEnumerable<TEntity> entitySource)
        {
            var list = entitySource == null ? new List<TEntity>() : entitySource.ToList();
            Clear();
            foreach (var e in list) Add(e);
        }

        public TEntity this[int index]
        {
            get { return Items[index]; }
            set { RemoveAt(index); Insert(index, value); }
        }

        public int Count { get { return Items.Count; } }

        public bool IsReadOnly { get { return false; } }

        public void Add(TEntity entity) { Insert(Count, entity); }

        public void Insert(int index, TEntity entity)
        {
            if (entity == null) throw new ArgumentNullException("entity");
            if (Items.Contains(entity)) return;
            items.Insert(index, entity);
            if (onAdd != null) onAdd(entity);
        }

        public bool Remove(TEntity entity)
        {
            if (!Items.Remove(entity)) return false;
            if (onRemove != null) onRemove(entity);
            return true;
        }

        public void RemoveAt(int index) { Remove(Items[index]); }

        public void Clear()
        {
            foreach (var e in Items.ToList()) Remove(e);
        }

        public bool Contains(TEntity entity) { return Items.Contains(entity); }

        public int IndexOf(TEntity entity) { return Items.IndexOf(entity); }

        public void CopyTo(TEntity[] array, int arrayIndex) { Items.CopyTo(array, arrayIndex); }

        /// <summary>
        /// Enumeration walks a copy of the list, so adding or removing during a foreach goes
        /// unnoticed, whereas the library's EntitySet enumerator throws InvalidOperationException
        /// once the set is modified.
        /// </summary>
        public IEnumerator<TEntity> GetEnumerator() { return Items.ToList().GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        bool IDeferredAssociation.HasValue { get { return loaded; } }
        object IDeferredAssociation.Value { get { return null; } }
        void IDeferredAssociation.SetSource(IEnumerable src) { source = (IEnumerable<TEntity>)src; }
    }
}
