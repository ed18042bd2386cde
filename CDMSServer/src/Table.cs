using System;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// Base of every entity: its data source and the flags that tell Write whether to insert,
    /// update or do nothing.
    /// </summary>
    [Serializable]
    public abstract class Table
    {
        public DBSource dBSource;

        /// <summary>An associated entity the data context loaded, bound to this entity's source.</summary>
        protected T Own<T>(T entity) where T : Table
        {
            if (entity != null && entity.dBSource == null)
                entity.dBSource = dBSource;
            return entity;
        }

        // Only code that creates a record sets StatusNew (NewXxx factories); rows the data
        // context loads never do, so they are not new and need no hook.
        private bool mNew;
        private bool mModify;
        private bool mDeleted;

        /// <summary>Created in memory and not inserted yet.</summary>
        public bool StatusNew
        {
            get { return mNew; }
            set { mNew = value; }
        }

        /// <summary>Changed since it was loaded or saved (set by SendPropertyChanged).</summary>
        public bool StatusModify
        {
            get { return mModify; }
            set { mModify = value; }
        }

        /// <summary>The row exists in the database.</summary>
        public bool StatusRead
        {
            get { return !mNew && !mDeleted; }
            set { if (value) { mNew = false; mDeleted = false; } }
        }

        /// <summary>Neither new nor changed; setting it clears both.</summary>
        public bool StatusDefault
        {
            get { return !mNew && !mModify; }
            set { if (value) { mNew = false; mModify = false; } }
        }

        /// <summary>Set after an insert: the record is stored and unchanged.</summary>
        public bool StatusWriteToDB
        {
            get { return StatusRead && !mModify; }
            set { if (value) { mNew = false; mModify = false; } }
        }

        /// <summary>Set after an update: the record is stored and unchanged.</summary>
        public bool StatusModifyToDB
        {
            get { return StatusRead && !mModify; }
            set { if (value) { mNew = false; mModify = false; } }
        }

        /// <summary>Set after a delete: nothing is left to write.</summary>
        public bool StatusDeleteToDB
        {
            get { return mDeleted; }
            set { mDeleted = value; if (value) { mNew = false; mModify = false; } }
        }

        /// <summary>Write must insert.</summary>
        public bool WriteDataBase
        {
            get { return mNew && !mDeleted; }
        }

        /// <summary>Write must update.</summary>
        public bool ModifyDataBase
        {
            get { return mModify && !mNew && !mDeleted; }
        }

        public virtual bool Write()
        {
            return false;
        }

        public virtual bool Delete()
        {
            return false;
        }

        public virtual bool Modify()
        {
            return false;
        }
    }
}
