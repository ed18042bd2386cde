/*
 * Maps one row of the dbo.CDMS_AttrData table, keyed by node, document and definition IDs, to a
 * LINQ to SQL entity that belongs either to a Doc or to a Project and is described by a TempDefn.
 * Code and Description hold the stored value. Reading them while they are unset fills them once
 * from the definition's default expressions, and setting them records the previous values for
 * later rights and messaging work. Visibility, editability, selectable values and numeric or date
 * bounds are worked out on first read from TempDefn expressions evaluated on the owner, then
 * cached. Write, Delete and Modify push the entity through dBSource.DContext, and SetCodeDesc,
 * SetUserRigth and RunScript carry a changed user-type value into groups, access rights, messages,
 * tasks and configured actions.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Reflection;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Common.Exceptions;
using CDMSServer.Properties;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// The class implements the change-notification interfaces that LINQ to SQL uses to track
    /// edits. Each mapped setter raises PropertyChanging before and PropertyChanged after a real
    /// change, and the shared SendPropertyChanged also sets the inherited StatusModify flag that
    /// the rights and group logic below rely on.
    /// </summary>
    [Serializable]
    [Table(Name = "dbo.CDMS_AttrData")]
    public class AttrData : Table, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// One args object with an empty property name is shared by every PropertyChanging event,
        /// so the setters do not allocate a new one for each change.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// NodeID, DocID and DefnID together form the composite primary key. NodeID takes the
        /// owner's O_projectno, and DocID takes the document's O_itemno, or 0 when the owner is a
        /// Project (see the Doc and Project setters).
        /// </summary>
        private int _NodeID;

        private int _DocID;

        private int _DefnID;

        private string _Code;

        private string _Description;

        /// <summary>
        /// Set from the server clock by the constructors and by the Code setter, not by the
        /// Description setter.
        /// </summary>
        private System.Nullable<System.DateTime> _UpDateTime;

        /// <summary>
        /// Lazy reference to the defining TempDefn. _DefnID mirrors its key, and the TempDefn
        /// setter keeps the two in step.
        /// </summary>
        private System.Data.Linq.EntityRef<TempDefn> _TempDefn;

        #region 扩展属性 -- 实时修改
        /// <summary>
        /// Each constructor sets only one of these. Most members test Doc first and fall back to
        /// Project, and several read Project without a null check when Doc is null.
        /// </summary>
        private Doc _Doc;
        private Project _Project;

        /// <summary>
        /// OldCode and OldDescription receive the values that were stored before a setter runs
        /// while SaveOldValue is true. SetCodeDesc turns SaveOldValue off after the first recorded
        /// change, so these keep the values from before the first edit. OldGroup holds the user
        /// group built from that earlier value. SetUserRigth and SetProjectGroupRight use it to
        /// withdraw rights, and RunScript uses it to remove messages and tasks.
        /// </summary>
        public string OldCode = "";
        public string OldDescription = "";
        public bool SaveOldValue = true;
        public Group OldGroup;
        #endregion 扩展属性

        /// <summary>
        /// Builds a value owned by a Project. The Project setter first sets NodeID to the project
        /// number and DocID to 0, and then the two following assignments set them again from the
        /// arguments. Assigning TempDefn also copies its DefnID. mProject.dBSource must be set,
        /// because UpDateTime is read from it.
        /// </summary>
        public AttrData(Project mProject, int mProjectNo, int mItemNo, TempDefn mTempDefn)
        {
            // dBSource is assigned first because the TempDefn setter below uses it to move the
            // definition into this data source before storing it.
            this.dBSource = mProject.dBSource;
            this.Project = mProject;
            this.NodeID = mProjectNo;
            this.DocID = mItemNo;
            this.TempDefn = mTempDefn;
            StatusDefault = true;

            this.UpDateTime = this.dBSource.GetServerDateTime();
        }
        /// <summary>
        /// Same as the Project constructor, but the owner is a Doc. The Doc setter fills the key
        /// from the document's project and item numbers, and then the explicit arguments overwrite
        /// them.
        /// </summary>
        public AttrData(Doc mDoc, int mProjectNo, int mItemNo, TempDefn mTempDefn)
        {
            this.dBSource = mDoc.dBSource;
            this.Doc = mDoc;
            this.NodeID = mProjectNo;
            this.DocID = mItemNo;
            this.TempDefn = mTempDefn;
            StatusDefault = true;

            this.UpDateTime = this.dBSource.GetServerDateTime();
        }
        /// <summary>
        /// Parameterless constructor, which LINQ to SQL needs to materialize rows. It leaves
        /// dBSource unset, so dBSource must be assigned before using members that evaluate
        /// expressions, read the server time or reach the database.
        /// </summary>
        public AttrData()
        {
            this._TempDefn = default(EntityRef<TempDefn>);
            StatusDefault = true;
        }

        [Column(Storage = "_NodeID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int NodeID
        {
            get
            {
                return this._NodeID;
            }
            set
            {
                // The events fire only on a real change, so assigning the current value neither
                // notifies nor marks the entity modified.
                if ((this._NodeID != value))
                {
                    this.SendPropertyChanging();
                    this._NodeID = value;
                    this.SendPropertyChanged("NodeID");
                }
            }
        }

        [Column(Storage = "_DocID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int DocID
        {
            get
            {
                return this._DocID;
            }
            set
            {
                if ((this._DocID != value))
                {
                    this.SendPropertyChanging();
                    this._DocID = value;
                    this.SendPropertyChanged("DocID");
                }
            }
        }

        [Column(Storage = "_DefnID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int DefnID
        {
            get
            {
                return this._DefnID;
            }
            set
            {
                if ((this._DefnID != value))
                {
                    // Once the TempDefn reference is loaded or assigned, DefnID can change only
                    // through the TempDefn setter. A direct change throws
                    // ForeignKeyReferenceAlreadyHasValueException, so the key and the reference
                    // cannot disagree.
                    if (this._TempDefn.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._DefnID = value;
                    this.SendPropertyChanged("DefnID");
                }
            }
        }

        /// <summary>
        /// UpdateCheck.Never leaves this column out of optimistic concurrency checks on submit. The
        /// same holds for Description and UpDateTime.
        /// </summary>
        [Column(Storage = "_Code", DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string Code
        {
            get
            {
                // The value counts as unset when either field is null or both are empty. Defaults
                // are filled in only while OldCode is empty, so a value that is cleared after an
                // earlier non-empty code is not refilled. GetDefulatValue itself runs at most once
                // per instance.
                if (this._Description == null || this._Code == null || (this._Code.Length == 0 && this._Description.Length == 0))
                {
                    if (OldCode == null || OldCode.Length == 0)
                    {
                        GetDefulatValue();
                    }

                }
                return this._Code;
            }
            set
            {
                if ((this._Code != value))
                {
                    // The earlier value is recorded before the change only while SaveOldValue is
                    // true. After the first edit through SetCodeDesc this flag is false, so
                    // OldCode keeps the original code.
                    if (this.SaveOldValue)
                    {
                        OldCode = _Code;
                    }
                    this.SendPropertyChanging();
                    this._Code = value;
                    // Written to the field directly after PropertyChanging has been raised, so the
                    // timestamp changes together with Code without a notification of its own.
                    // dBSource must be set here.
                    this._UpDateTime = this.dBSource.GetServerDateTime();
                    this.SendPropertyChanged("Code");

                    if (TempDefn != null)
                    {
                        // For DateTime definitions, a null or "0" code is turned into an empty
                        // string after the notification. This writes the field directly, so no
                        // further event is raised for it.
                        if (TempDefn.Data_Type == enDateType.DateTime)
                        {
                            if (_Code == null || _Code == "0")  //  为空时是数值需要保存成 0
                            {
                                _Code = "";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Description uses the same lazy-default rule as Code in its getter. Its setter neither
        /// refreshes UpDateTime nor normalizes DateTime values.
        /// </summary>
        [Column(Storage = "_Description", DbType = "NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
        public string Description
        {
            get
            {
                if (this._Description == null || this._Code == null || (this._Code.Length == 0 && this._Description.Length == 0))
                {
                    if (OldCode == null || OldCode.Length == 0)
                    {
                        GetDefulatValue();
                    }
                }
                return this._Description;
            }
            set
            {
                if ((this._Description != value))
                {
                    if (this.SaveOldValue)
                    {
                        OldDescription = _Description;
                    }
                    this.SendPropertyChanging();
                    this._Description = value;
                    this.SendPropertyChanged("Description");
                }
            }
        }
        [Column(Storage = "_UpDateTime", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<System.DateTime> UpDateTime
        {
            get
            {
                return this._UpDateTime;
            }
            set
            {
                if ((this._UpDateTime != value))
                {
                    this.SendPropertyChanging();
                    this._UpDateTime = value;
                    this.SendPropertyChanged("UpDateTime");
                }
            }
        }

        /// <summary>
        /// Foreign-key association on DefnID. The getter gives this entity's dBSource to a loaded
        /// TempDefn that has none, so definition expressions run against the same data source.
        /// </summary>
        [Association(Name = "FK_AttrData_TempDefn", Storage = "_TempDefn", ThisKey = "DefnID", IsForeignKey = true)]
        public TempDefn TempDefn
        {
            get
            {
                TempDefn vResult = this._TempDefn.Entity;
                if (vResult != null && vResult.dBSource == null)
                {
                    vResult.dBSource = this.dBSource;
                }
                return vResult;
            }
            set
            {
                TempDefn previousValue = this._TempDefn.Entity;
                // The body also runs when the same value is assigned before anything was loaded or
                // assigned. The first assignment therefore always initializes the reference and
                // DefnID.
                if (((previousValue != value)
                            || (this._TempDefn.HasLoadedOrAssignedValue == false)))
                {
                    if (this.dBSource != null) // 06/09/27 增加， 本数据源不可访问非本数据源的数据 （目前仅由SAVEFILE中发现此问题）
                    {
                        value = (TempDefn)this.dBSource.TranObjectToThisDBSource(value);
                    }
                    if (this.dBSource != null)
                    {
                        this.dBSource.SaveObjectField(value, "DefnID", this, "DefnID");
                    }

                    this.SendPropertyChanging();
                    // The old reference is cleared before the new one is set, which is the usual
                    // order for LINQ to SQL EntityRef assignments.
                    if ((previousValue != null))
                    {
                        this._TempDefn.Entity = null;
                    }
                    this._TempDefn.Entity = value;
                    if ((value != null))
                    {
                        // DefnID is written through the field because the DefnID setter would now
                        // throw, since the reference has a value. A null definition resets the key
                        // to 0.
                        this._DefnID = value.DefnID;
                    }
                    else
                    {
                        this._DefnID = default(int);
                    }
                    this.SendPropertyChanged("TempDefn");
                }
            }
        }

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raising PropertyChanging before a field changes lets LINQ to SQL keep the original
        /// values for change detection. The shared empty-name args mean listeners cannot tell which
        /// property is about to change.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
            // StatusModify is set on every raised change, even when no handler is attached.
            // SetCodeDesc, the group getter and SetUserRigth all branch on this flag.
            StatusModify = true;
        }

        #region 扩展属性

        /// <summary>
        /// Setting Doc copies the document's project and item numbers into the key fields directly,
        /// without change notifications. A null value throws.
        /// </summary>
        public Doc Doc
        {
            get
            {
                return _Doc;
            }
            set
            {
                _Doc = value;
                _NodeID = value.O_projectno;
                _DocID = value.O_itemno;
            }
        }
        /// <summary>
        /// Setting Project marks a project-level attribute: NodeID becomes the project number and
        /// DocID becomes 0, written without notifications. A null value throws.
        /// </summary>
        public Project Project
        {
            get
            {
                return _Project;
            }
            set
            {
                _Project = value;
                _NodeID = value.O_projectno;
                _DocID = 0;
            }
        }
        /// <summary>
        /// Tests whether the login user's name appears in a keyword list separated by commas or
        /// semicolons, ignoring case. A null or empty keyword counts as a match. Example: for user
        /// U1, "u0,u1" matches through EndsWith(",U1"), "U0;U1;U2" matches through the inner test,
        /// and "U1X" does not match.
        /// </summary>
        private bool IsCurrentUser(String keyword)
        {
            if (String.IsNullOrEmpty(keyword))
            {
                return true;
            }
            keyword = keyword.ToUpper();
            // dBSource.LoginUser must be set; the comparison uses its O_username.
            String username = this.dBSource.LoginUser.O_username.ToUpper();
            if (keyword == username || keyword.StartsWith(username + ",") || keyword.EndsWith("," + username) || keyword.IndexOf("," + username + ",") > 0
                || keyword.StartsWith(username + ";") || keyword.EndsWith(";" + username) || keyword.IndexOf(";" + username + ";") > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// mCanShow caches the visibility result and SetCanShow marks it as computed. SetCanShow is
        /// internal, so code elsewhere in the assembly can clear it and make the next read compute
        /// the result again.
        /// </summary>
        private bool mCanShow;
        internal bool SetCanShow;
        /// <summary>
        /// Visibility comes from TempDefn.ShowRole. No role means visible, and a role containing
        /// HIDE means hidden. A role containing $(, = or &lt;&gt; is an expression that shows the
        /// value only when it evaluates to TRUE. Any other role is a group keyword on the owner, or
        /// else a list of user names.
        /// </summary>
        public bool CanShow
        {
            get
            {
                if (!this.SetCanShow)
                {
                    // The flag is set before evaluating. If an exception escapes part way, later
                    // reads return whatever mCanShow already held.
                    this.SetCanShow = true;
                    if (this.TempDefn != null && !string.IsNullOrEmpty(this.TempDefn.ShowRole))
                    {
                        //用户权限
                        //写HIDE表示无论如何都不可见
                        if (this.TempDefn.ShowRole.ToUpper().Contains("HIDE"))
                        {
                            // Returns without assigning mCanShow, so on a first evaluation it
                            // stays false and the value is hidden from then on.
                            return this.mCanShow;
                        }

                        //表达式
                        if (this.TempDefn.ShowRole.Contains("$(") || this.TempDefn.ShowRole.Contains("=") || this.TempDefn.ShowRole.Contains("<>"))
                        {
                            string Exp = "";
                            if (this.Doc != null)
                            {
                                // Only the first element of the expression result is evaluated.
                                // With neither a Doc nor a Project set, the empty string is
                                // evaluated.
                                Exp = this.Doc.ExcuteDefnExpression(this.TempDefn.ShowRole)[0];
                            }
                            else if (this.Project != null)
                            {
                                Exp = this.Project.ExcuteDefnExpression(this.TempDefn.ShowRole)[0];
                            }
                            string EvalResult = this.dBSource.EnvalExpression(Exp);
                            // Any result other than TRUE, ignoring case, hides the value,
                            // including null. Example: a result of "true" shows it, and "1" hides
                            // it.
                            if (EvalResult != null && EvalResult.ToUpper() == "TRUE")
                            {
                                mCanShow = true;
                            }
                            else
                            {
                                mCanShow = false;
                            }
                        }
                        else
                        {
                            Group group = null;
                            if (this.Doc != null)
                            {
                                // The role is first looked up as a group keyword. When Doc is null
                                // this branch reads Project directly, so one of the two must be
                                // set.
                                group = this.Doc.GetGroupByKeyWord(this.TempDefn.ShowRole);
                            }
                            else
                            {
                                group = this.Project.GetGroupByKeyWord(this.TempDefn.ShowRole);
                            }
                            if (group != null)
                            {
                                if (group.ContainUser(this.dBSource.LoginUser))
                                {
                                    mCanShow = true;
                                }
                            }

                            // If no group admits the user, the role text itself is checked as a
                            // list of user names. For example, a role of "U1;U2" shows the value
                            // to U2.
                            if (!mCanShow)
                            {
                                if (IsCurrentUser(this.TempDefn.ShowRole))
                                {
                                    mCanShow = true;
                                }
                            }

                        }
                    }
                    else
                    {
                        mCanShow = true;
                    }
                }
                return mCanShow;
            }
        }
        /// <summary>
        /// mCanEdit and SetCanEdit cache the edit result in the same way as mCanShow and
        /// SetCanShow.
        /// </summary>
        private bool mCanEdit;
        internal bool SetCanEdit;
        /// <summary>
        /// Follows the same rules as CanShow, with two differences: documents in IN_FINAL status
        /// are never editable, and there is no HIDE keyword.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                if (!this.SetCanEdit)
                {
                    this.SetCanEdit = true;

                    // A final document is read-only whatever EditRole says, and this is tested
                    // before the role.
                    if (this.Doc != null && this.Doc.O_dmsstatus == enDocStatus.IN_FINAL)
                    {
                        mCanEdit = false;
                    }
                    else if (this.TempDefn != null && !string.IsNullOrEmpty(this.TempDefn.EditRole))
                    {
                        //表达式
                        if (this.TempDefn.EditRole.Contains("$(") || this.TempDefn.EditRole.Contains("=") || this.TempDefn.EditRole.Contains("<>"))
                        {
                            string Exp = "";
                            if (this.Doc != null)
                            {
                                Exp = this.Doc.ExcuteDefnExpression(this.TempDefn.EditRole)[0];
                            }
                            else if (this.Project != null)
                            {
                                Exp = this.Project.ExcuteDefnExpression(this.TempDefn.EditRole)[0];
                            }
                            string EvalResult = this.dBSource.EnvalExpression(Exp);
                            if (EvalResult != null && EvalResult.ToUpper() == "TRUE")
                            {
                                mCanEdit = true;
                            }
                            else
                            {
                                mCanEdit = false;
                            }
                        }
                        else
                        {
                            Group group = null;
                            if (this.Doc != null)
                            {
                                group = this.Doc.GetGroupByKeyWord(this.TempDefn.EditRole);
                            }
                            else
                            {
                                group = this.Project.GetGroupByKeyWord(this.TempDefn.EditRole);
                            }
                            if (group != null)
                            {
                                if (group.ContainUser(this.dBSource.LoginUser))
                                {
                                    mCanEdit = true;
                                }
                            }

                            if (!mCanEdit)
                            {
                                if (IsCurrentUser(this.TempDefn.EditRole))
                                {
                                    mCanEdit = true;
                                }
                            }

                        }
                    }
                    else
                    {
                        mCanEdit = true;
                    }
                }

                return mCanEdit;
            }
        }

        /// <summary>
        /// Inserts a new row or submits pending changes, holding dBSource.muxConsole so this work
        /// is serialized with other code that takes the same mutex. Returns false when writing to
        /// the database is switched off, or when the definition has a FieldNameCODE, because such
        /// values are not written through this table.
        /// </summary>
        public override bool Write()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!dBSource.IsWriteToDataBase)
                {
                    return false;
                }
                if (TempDefn != null && !string.IsNullOrEmpty(TempDefn.FieldNameCODE))
                {
                    return false;
                }
                // WriteDataBase and ModifyDataBase are inherited flags. An insert is queued and
                // submitted at once, and then StatusWriteToDB is set.
                if (WriteDataBase)
                {
                    dBSource.DContext.AttrData.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    // Modify takes no lock of its own, so here it runs under the mutex already
                    // held.
                    Modify();
                }

                return true;
            }
            catch (Exception ex)
            {
                // On failure the queued insert is removed from the context again, so a later
                // submit does not repeat it. The log holds the full exception only in debug mode.
                dBSource.DContext.AttrData.DeleteOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, Resources.RsInsertSQLErr, dBSource.IsDebug ? ex.ToString() : ex.Message);
                return false;
            }
            finally
            {
                // Released in finally, so the mutex is freed on every return path, including the
                // early false returns.
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        /// <summary>
        /// Deletes the row under the same mutex. An entity that was not read from the database
        /// (StatusRead is false) has no row, so Delete reports success without touching the
        /// context. Field-mapped definitions return false.
        /// </summary>
        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!StatusRead)
                {
                    return true;
                }
                if (TempDefn != null && !string.IsNullOrEmpty(TempDefn.FieldNameCODE))
                {
                    return false;
                }
                dBSource.DContext.AttrData.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                return true;
            }
            catch (Exception ex)
            {
                // After a failed submit, the entity is queued for insert again to counter the
                // delete that was queued before the error is logged.
                dBSource.DContext.AttrData.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, Resources.RsDeleteSQLErr, dBSource.IsDebug ? ex.ToString() : ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// Submits pending changes with RefreshMode.KeepChanges. Unlike Write and Delete it takes
        /// no mutex, and errors are logged and return false.
        /// </summary>
        public override bool Modify()
        {
            try
            {
                if (TempDefn != null && !string.IsNullOrEmpty(TempDefn.FieldNameCODE))
                {
                    return false;
                }
                if (ModifyDataBase)
                {
                    dBSource.DataBaseSubmit(System.Data.Linq.RefreshMode.KeepChanges);
                    StatusModifyToDB = true;
                }

                return true;
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, Resources.RsUpDateSQLErr, dBSource.IsDebug ? ex.ToString() : ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Makes GetDefulatValue run at most once per instance, even when it finds no default or
        /// fails.
        /// </summary>
        private bool bGetDefaultValue;
        /// <summary>
        /// Fills Code and Description from TempDefn.DefaultCode and DefaultDescription evaluated on
        /// the owner. For user-type attributes it also saves the owner's attribute list at once.
        /// All exceptions are swallowed, so a failed default leaves empty strings.
        /// </summary>
        private void GetDefulatValue()
        {
            if (bGetDefaultValue)
            {
                return;
            }
            // Nulls become empty strings first, so the getters do not return null once this has
            // run.
            if (_Code == null)
            {
                _Code = "";
            }
            if (_Description == null)
            {
                _Description = "";
            }
            // The flag is set before any expression is evaluated. If evaluating a default reads
            // this attribute's Code or Description again, that read does not re-enter this method.
            bGetDefaultValue = true;
            try
            {
                if (this.TempDefn != null)
                {
                    if ((this.TempDefn.DefaultCode == null || this.TempDefn.DefaultCode.Length == 0) &&
                        (this.TempDefn.DefaultDescription == null || this.TempDefn.DefaultDescription.Length == 0))
                    {
                        return;
                    }
                    bool ToFieldFlag = false;
                    string[] CodeStr = null;
                    string[] DescStr = null;
                    if (!string.IsNullOrEmpty(TempDefn.DefaultCode))
                    {
                        // An expression that refers to this attribute's own keyword is evaluated
                        // one level up instead: on a document's project, or on a project's parent
                        // project. If there is no parent, nothing is filled from that expression.
                        if (IsIncludeOWN(TempDefn.DefaultCode))
                        {
                            Project Mp;
                            if (Doc != null)
                            {
                                Mp = Doc.Project;
                            }
                            else
                            {
                                Mp = Project.ParentProject;
                            }
                            if (Mp != null)
                            {
                                CodeStr = Mp.ExcuteDefnExpression(TempDefn.DefaultCode);
                            }
                        }
                        else
                        {
                            // Otherwise the expression runs on the owning Doc, or on the Project
                            // when no Doc is set.
                            CodeStr = Doc == null ? Project.ExcuteDefnExpression(TempDefn.DefaultCode) : Doc.ExcuteDefnExpression(TempDefn.DefaultCode);
                        }
                    }
                    if (!string.IsNullOrEmpty(TempDefn.DefaultDescription))
                    {
                        if (IsIncludeOWN(TempDefn.DefaultDescription))
                        {
                            Project Mp;
                            if (Doc != null)
                            {
                                Mp = Doc.Project;
                            }
                            else
                            {
                                Mp = Project.ParentProject;
                            }
                            if (Mp != null)
                            {
                                DescStr = Mp.ExcuteDefnExpression(TempDefn.DefaultDescription);
                            }
                        }
                        else
                        {
                            DescStr = Doc == null ? Project.ExcuteDefnExpression(TempDefn.DefaultDescription) : Doc.ExcuteDefnExpression(TempDefn.DefaultDescription);
                        }
                    }
                    // Whether DefaultCode is a to-field expression decides how CodeStr is read. It
                    // is read either as alternating code and description entries or as codes that
                    // pair by index with DescStr.
                    ToFieldFlag = CDMS.IsToField(TempDefn.DefaultCode);
                    // Results are used only when the first code is non-empty and there are fewer
                    // than 100 entries. Larger results leave the fields as they are.
                    if (CodeStr != null && CodeStr.Length > 0 && CodeStr[0].Length > 0 && CodeStr.Count() < 100)
                    {
                        if (TempDefn.MultiValue)
                        {
                            if (ToFieldFlag)
                            {
                                // Multi-value to-field case: entry pairs (0,1), (2,3) and so on
                                // are joined with commas, up to CDMS.cnAttrDataMaxNumber pairs,
                                // and an unpaired last entry is dropped. Example:
                                // {"A","a","B","b","C"} gives Code "A,B" and Description "a,b".
                                for (int i = 0; i < CDMS.cnAttrDataMaxNumber; i++)
                                {
                                    if (i * 2 + 1 >= CodeStr.Length)
                                    {
                                        break;
                                    }
                                    _Code = _Code + (_Code == null || _Code.Length == 0 ? "" : ",") + CodeStr[i * 2];
                                    _Description = _Description + (_Description == null || _Description.Length == 0 ? "" : ",") + CodeStr[i * 2 + 1];
                                }
                            }
                            else
                            {
                                // Multi-value case: each code, up to the limit, is joined with the
                                // description at the same index, or with an empty one when DescStr
                                // is shorter. Example: CodeStr {"A","B"} with DescStr {"a"} gives
                                // Code "A,B" and Description "a,".
                                for (int i = 0; i < CDMS.cnAttrDataMaxNumber; i++)
                                {
                                    if (i >= CodeStr.Length)
                                    {
                                        break;
                                    }
                                    _Code = _Code + (_Code == null || _Code.Length == 0 ? "" : ",") + CodeStr[i];
                                    _Description = _Description + (_Description == null || _Description.Length == 0 ? "" : ",") + ((DescStr != null && DescStr.Length > i) ? DescStr[i] : "");
                                }
                            }
                        }
                        else
                        {
                            if (ToFieldFlag)
                            {
                                // Single value to-field case: the first two entries are the code
                                // and the description.
                                _Code = CodeStr[0];
                                _Description = CodeStr.Length > 1 ? CodeStr[1] : "";
                            }
                            else
                            {
                                _Code = CodeStr[0];
                                _Description = (DescStr != null && DescStr.Length > 0) ? DescStr[0] : "";
                            }
                        }
                    }
                    // A DateTime default of null or "0" clears both fields.
                    if (TempDefn.Data_Type == enDateType.DateTime)
                    {
                        if (_Code == null || _Code == "0")  //  为空时是数值需要保存成 0
                        {
                            _Code = "";
                            _Description = "";
                        }
                    }
                    // A non-empty default for a user-type attribute is saved at once. The value is
                    // marked modified and stamped with the server time, and then the owner's whole
                    // attribute list is saved, with false passed to SaveData.
                    if (TempDefn.Attr_type == enAttrType.User && !string.IsNullOrEmpty(_Code))
                    {
                        StatusModify = true;
                        UpDateTime = this.dBSource.GetServerDateTime();
                        if (Doc != null)
                        {
                            Doc.AttrDataList.SaveData(false);
                        }
                        else if (Project != null)
                        {
                            Project.AttrDataList.SaveData(false);
                        }
                    }
                    // StatusModify is cleared afterwards in all cases, so filling in a default
                    // does not by itself make the value look edited to SetCodeDesc or
                    // SetUserRigth.
                    StatusModify = false;
                }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Reports whether an expression refers to this attribute's own keyword as $(KEY),
        /// $(KEY_CODE) or $(KEY_DESC), ignoring case, and logs an error when it does. Example: with
        /// keyword DEPT, "$(dept_code)-1" is self-referring. GetDefulatValue then moves up to the
        /// parent scope, and Expression returns null.
        /// </summary>
        private bool IsIncludeOWN(string expression)
        {
            if (TempDefn == null)
            {
                return false;
            }
            if (expression == null)
            {
                return false;
            }
            expression = expression.ToUpper();
            string keyWord = TempDefn.KeyWord.ToUpper();
            if (expression.Contains("$(" + keyWord + ")") ||
                expression.Contains("$(" + keyWord + "_CODE)") ||
                expression.Contains("$(" + keyWord + "_DESC)")
                )
            {
                dBSource.CDMSLog(enLogLevel.Error, "AttrData:" + TempDefn.ToString + " Expression:" + expression + " Include Own!");
                return true;
            }
            return false;
        }
        /// <summary>
        /// mShowDataList caches the selectable values on first read and nothing in this class
        /// resets it. mCanInput is set at the same time.
        /// </summary>
        List<string> mShowDataList = null;
        bool mCanInput = false;
        /// <summary>
        /// Sources are tried in order: the edit code and description expressions, then the general
        /// ones, then the defaults. Each later source is used only when the earlier one gave a null
        /// or empty list, or a list whose first entry is empty. CanInput becomes true only when the
        /// edit expressions gave nothing. A null result, a single empty entry, or any exception
        /// ends as an empty list.
        /// </summary>
        public List<string> ShowDataList
        {
            get
            {
                if (mShowDataList == null)
                {
                    try
                    {
                        mShowDataList = Expression(this.TempDefn.EditCode_Expression, this.TempDefn.EditDesc_Expression);
                        if (mShowDataList == null || mShowDataList.Count == 0 || mShowDataList[0].Length == 0)
                        {
                            mCanInput = true;
                            mShowDataList = Expression(this.TempDefn.Code_Expression, this.TempDefn.Desc_Expression);
                        }
                        else
                        {
                            mCanInput = false;
                        }
                        if (mShowDataList == null || mShowDataList.Count == 0 || mShowDataList[0].Length == 0)
                        {
                            mShowDataList = Expression(this.TempDefn.DefaultCode, this.TempDefn.DefaultDescription);
                        }
                        if (mShowDataList == null || (mShowDataList != null && mShowDataList.Count() == 1 && mShowDataList[0].Length == 0))
                        {
                            mShowDataList = new List<string>();
                        }
                    }
                    catch
                    {
                        mShowDataList = new List<string>(); ;
                    }
                }
                return mShowDataList;
            }
        }
        public bool CanInput
        {
            get
            {
                return mCanInput;
            }
        }

        /// <summary>
        /// Turns a code expression and a description expression into display strings through
        /// dBSource.ToStrings. Returns null for self-referring expressions, for an empty code
        /// expression, or when anything throws, and the caller treats null as "try the next
        /// source".
        /// </summary>
        private List<string> Expression(string codeExpression, string descExpression)
        {
            try
            {
                if (this.IsIncludeOWN(codeExpression))
                {
                    return null;
                }
                if (this.IsIncludeOWN(descExpression))
                {
                    return null;
                }
                if (codeExpression == null || codeExpression.Length == 0)
                {
                    return null;
                }
                List<string> Rvalue = new List<string>();
                // A "ROLE:" prefix lists the users of the owner's group named by the rest. For
                // example, "ROLE:PM" gives one entry per user in the PM group. The prefix test
                // ignores case, but the group keyword keeps its original case.
                if (codeExpression.ToUpper().StartsWith("ROLE:"))
                {
                    string projectTypeCode = codeExpression.Substring("ROLE:".Length);

                    Group group = Doc == null ? Project.GetGroupByKeyWord(projectTypeCode) : Doc.GetGroupByKeyWord(projectTypeCode);
                    if (group != null && group.AllUserList != null && group.AllUserList.Count > 0)
                    {
                        foreach (User user in group.AllUserList)
                        {
                            Rvalue.Add(dBSource.ToStrings(user.O_username, user.O_userdesc));
                        }
                    }
                }
                else
                {
                    string[] CodeStr = Doc == null ? Project.ExcuteDefnExpression(codeExpression) : Doc.ExcuteDefnExpression(codeExpression);
                    // A null result or an empty first entry leaves the list empty rather than
                    // null, so ShowDataList moves on to its next source.
                    if (CodeStr != null && CodeStr[0].Length > 0)
                    {
                        // A single result that still contains SELECT is logged as a bad expression
                        // and gives an empty list.
                        if (CodeStr.Count() == 1 && CodeStr[0].ToUpper().IndexOf("SELECT ") >= 0)
                        {
                            dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, "表达式:" + CodeStr[0] + "有问题!");
                        }
                        else if (CDMS.IsToField(codeExpression))
                        {
                            // To-field results alternate code and description, and an odd last
                            // code gets an empty description. Example: {"A","a","B"} gives entries
                            // for A with a and for B with an empty description.
                            for (int i = 0; i < CodeStr.Length; i += 2)
                            {
                                Rvalue.Add(dBSource.ToStrings(CodeStr[i], i < CodeStr.Length - 1 ? CodeStr[i + 1] : ""));
                            }
                        }
                        else
                        {
                            // The description expression is evaluated separately and matched to
                            // the codes by index. Missing descriptions become empty strings.
                            string[] DescStr = Doc == null ? Project.ExcuteDefnExpression(descExpression) : Doc.ExcuteDefnExpression(descExpression);

                            for (int i = 0; i < CodeStr.Length; i++)
                            {
                                Rvalue.Add(dBSource.ToStrings(CodeStr[i], (DescStr != null && i < DescStr.Length) ? DescStr[i] : ""));
                            }
                        }
                    }
                }
                return Rvalue.ToList();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Splits the current Code on commas with CDMS.DivideStr. Reading Code may fill in defaults
        /// first.
        /// </summary>
        public string[] CodeList
        {
            get
            {
                return CDMS.DivideStr((Code != null ? Code : ""), ",");
            }
        }
        public string[] DescriptionList
        {
            get
            {
                return CDMS.DivideStr((Description != null ? Description : ""), ",");
            }
        }
        /// <summary>
        /// Gives the display text of the value. It is empty when dBSource is unset. For DateTime
        /// definitions it is a formatted date, or empty when the raw code contains 1900. For other
        /// types it is the code and description combined by dBSource.ToStrings. TempDefn must be
        /// set.
        /// </summary>
        public string ToString
        {
            get
            {
                if (dBSource == null)
                {
                    return "";
                }
                string Rvalue = "";
                if (TempDefn.Data_Type==enDateType.DateTime)
                {
                    // The 1900 test reads _Code directly and does not trigger default filling, but
                    // the formatting branch reads Code, which can.
                    if (_Code != null && _Code.Contains("1900"))
                    {
                        Rvalue = "";
                    }
                    else
                    {
                        Rvalue = dBSource.DateTimeToString(Code);
                    }
                }
                else
                {
                    Rvalue = dBSource.ToStrings((Code != null ? Code : ""), ( Description != null ? Description : ""));
                }
                return Rvalue;
            }
        }
        /// <summary>
        /// Cached display list; the two SetCodeDesc overloads and SetUserRigth set it to null so
        /// the next read rebuilds it from the current value.
        /// </summary>
        List<string> mToStringList = null;
        /// <summary>
        /// Pairs each comma-separated code with the description at the same position. Example: Code
        /// "A,B" and Description "a" give ToStrings("A","a") and ToStrings("B","").
        /// </summary>
        public List<string> ToStringList
        {
            get
            {
                if (mToStringList == null)
                {
                    string[] CodeList = this.CodeList;
                    string[] DescriptionList = this.DescriptionList;
                    mToStringList = new List<string>();
                    for (int i=0;i<CodeList.Length;i++)
                    {
                        mToStringList.Add(dBSource.ToStrings(CodeList[i], i< DescriptionList.Count() ? DescriptionList[i] : ""));
                    }
                }
                return mToStringList;
            }
        }
        /// <summary>
        /// Stores a code and description pair. Returns false without changing anything when mcode
        /// is null, when both the new and current codes are empty, or when the new code equals the
        /// current one ignoring case, even if the description differs. Line breaks are removed from
        /// both parts before they are stored.
        /// </summary>
        public bool SetCodeDesc(String mcode, String mdesc)
        {
            if (mcode == null)
            {
                return false;
            }
            if (mdesc == null)
            {
                mdesc = "";
            }
            // The display cache is dropped before the checks below, so it is cleared even when the
            // call returns false.
            mToStringList = null;
            if (mcode.Length == 0)
            {
                if (Code == null || Code.Length == 0)
                {
                    return false;
                }
            }
            if (Code != null && Code.ToUpper() == mcode.ToUpper())
            {
                return false;
            }
            // The old group and the group for the current value are taken before Code changes. The
            // group getter caches in mgroup, so g is built from the value as it was before this
            // edit.
            var p = OldGroup;
            var g = group;
            mcode = mcode.Replace("\r", "");
            mcode = mcode.Replace("\n", "");
            mdesc = mdesc.Replace("\r", "");
            mdesc = mdesc.Replace("\n", "");
            if (mcode.Length == 0 && mdesc.Length == 0)
            {
                Code = "";
                Description = "";
            }
            else
            {
                // For a user-type attribute, a code that contains CDMS.cnCodeDescDivide and comes
                // with no description is split into code and description, but only when it has
                // exactly two parts.
                if (this.TempDefn != null && this.TempDefn.Attr_type == enAttrType.User &&
                    mcode.Contains(CDMS.cnCodeDescDivide) && mdesc != null && mdesc.Length == 0)
                {
                    String[] CodeDescArr = CDMS.DivideStr(mcode, CDMS.cnCodeDescDivide);
                    if (CodeDescArr != null && CodeDescArr.Count() == 2)
                    {
                        mcode = CodeDescArr[0];
                        mdesc = CodeDescArr[1];
                    }
                }
                Code = mcode;
                Description = mdesc;
            }
            // When the setters have flagged a change, the group from before the edit becomes
            // OldGroup. This happens only on the first edit, because SaveOldValue is then cleared,
            // and mgroup is reset so group is rebuilt from the new value. When nothing is flagged,
            // the earlier OldGroup and the cached group are put back.
            if (StatusModify)
            {
                if (SaveOldValue)
                {
                    SaveOldValue = false;
                    OldGroup = g;
                }
                mgroup = null;
            }
            else
            {
                OldGroup = p;
                mgroup = g;
            }
            return true;
        }

        /// <summary>
        /// Parses one combined string and stores it like the two-argument overload. Unlike that
        /// overload, it does not compare with the current code, so setting the same text again
        /// still runs the group bookkeeping. Exceptions are logged and return false.
        /// </summary>
        public bool SetCodeDesc(String CodeDescStr)
        {
            try
            {
                if (CodeDescStr == null)
                {
                    return false;
                }

                if (CodeDescStr.Length == 0)
                {
                    if (Code == null || Code.Length == 0)
                    {
                        return false;
                    }
                }
                mToStringList = null;
                var p = OldGroup;
                var g = group;
                CodeDescStr = CodeDescStr.Replace("\r", "");
                CodeDescStr = CodeDescStr.Replace("\n", "");
                if (CodeDescStr.Length == 0)
                {
                    Code = "";
                    Description = "";
                }
                else
                {
                    List<CodeDesc> cdList = null;
                    // TempDefn must be set here. A null definition throws, and the catch below
                    // logs it.
                    if (this.TempDefn.MultiValue)
                    {
                        // Multi-value strings are split into a list of code and description pairs
                        // by CDMS.DividStrToCodeDescList.
                        cdList = CDMS.DividStrToCodeDescList(CodeDescStr);
                    }
                    else
                    {
                        // Single values split on CDMS.cnCodeDescDivide. The first part is the
                        // code, and the second part, if present, is the description; any further
                        // parts are ignored.
                        String[] CodeDescArr = CDMS.DivideStr(CodeDescStr, CDMS.cnCodeDescDivide);
                        CodeDesc cd = new CodeDesc();
                        if (CodeDescArr != null)
                        {
                            cd.Code = CodeDescArr[0];
                            cd.Desc = CodeDescArr.Length > 1 ? CodeDescArr[1] : "";
                        }
                        cdList = new List<CodeDesc>();
                        cdList.Add(cd);

                    }
                    if (cdList != null)
                    {
                        if (this.TempDefn.MultiValue)
                        {
                            String code = "";
                            String desc = "";
                            foreach (CodeDesc cdesc in cdList)
                            {
                                // Codes and descriptions are joined with commas in list order.
                                // Example: pairs (A,a) and (B,b) become Code "A,B" and Description
                                // "a,b".
                                code = code + (code.Length > 0 ? "," : "") + cdesc.Code;
                                desc = desc + (desc.Length > 0 ? "," : "") + cdesc.Desc;
                            }
                            Code = code;
                            Description = desc;
                        }
                        else if (cdList != null && cdList.Count > 0)
                        {
                            Code = cdList[0].Code;
                            Description = cdList[0].Desc;
                        }
                        else
                        {
                            Code = "";
                            Description = "";
                        }
                    }
                    else
                    {
                        // A null list leaves the value as it was and is logged with the expected
                        // format, but the method still goes through the group bookkeeping below
                        // and returns true.
                        dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, "字符串:" + CodeDescStr + "格式不正确, 正确的格式为:对单值: XXX_YYY, 对多值: XXX1_YYY1, XXX2_YYY2, ...", "");
                    }
                }
                if (StatusModify)
                {
                    if (SaveOldValue)
                    {
                        SaveOldValue = false;
                        OldGroup = g;
                    }
                    mgroup = null;
                }
                else
                {
                    OldGroup = p;
                    mgroup = g;
                }
                return true;
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, "将字符串分解为CODEDESC对象出错", ex.Message, this.ToString);
            }

            return false;
        }
        /// <summary>
        /// Cache for the group getter. SetCodeDesc resets or restores it around each edit.
        /// </summary>
        Group mgroup = null;
        /// <summary>
        /// Builds the user group that matches a user-type value. It returns null when there is no
        /// definition, for other attribute types, or when Code is empty. IsUserList definitions get
        /// a named group; other definitions get a temporary group. Each code and its description
        /// are passed to dBSource.NewUser as a disabled user and added to the group.
        /// </summary>
        public Group group
        {
            get
            {
                if (mgroup == null)
                {
                    try
                    {
                        if (this.TempDefn == null)
                        {
                            return null;
                        }
                        if (this.TempDefn.Attr_type == enAttrType.User && !string.IsNullOrEmpty(Code))
                        {
                            if (this.TempDefn.IsUserList)
                            {
                                string GroupCode;
                                string GroupDescription;
                                if (this.Doc != null)
                                {
                                    // The group code and description come from the first results
                                    // of UserListCode and UserListDesc evaluated on the owner.
                                    GroupCode = this.Doc.ExcuteDefnExpression(this.TempDefn.UserListCode)[0];
                                    GroupDescription = this.Doc.ExcuteDefnExpression(this.TempDefn.UserListDesc)[0];
                                    if (GroupCode == null || GroupCode.Length == 0)
                                    {
                                        // When the user-list code gives nothing, an expression is
                                        // built from the owning project's code and the attribute
                                        // keyword and evaluated on the owner. For example, project
                                        // code P1 and keyword OWNER give "P1-OWNER". The
                                        // description is built the same way from the project
                                        // description and the attribute name.
                                        GroupCode = this.Doc.ExcuteDefnExpression(this.Doc.Project.Code + "-" + this.TempDefn.KeyWord)[0];
                                        GroupDescription = this.Doc.ExcuteDefnExpression(this.Doc.Project.Description + "-" + this.TempDefn.Attr_Name)[0];
                                    }
                                }
                                else
                                {
                                    GroupCode = this.Project.ExcuteDefnExpression(this.TempDefn.UserListCode)[0];
                                    GroupDescription = this.Project.ExcuteDefnExpression(this.TempDefn.UserListDesc)[0];
                                    if (GroupCode == null || GroupCode.Length == 0)
                                    {
                                        GroupCode = this.Project.ExcuteDefnExpression(this.Project.Code + "-" + this.TempDefn.KeyWord)[0];
                                        GroupDescription = this.Project.ExcuteDefnExpression(this.Project.Description + "-" + this.TempDefn.Attr_Name)[0];
                                    }
                                }
                                mgroup = dBSource.NewGroup(GroupCode, GroupDescription, enGroupType.Default, "");
                                // A named group is cleared, refilled from the current value and
                                // saved only when this value is modified or new. Otherwise it is
                                // returned as dBSource.NewGroup gave it.
                                if ((this.StatusModify || this.StatusNew) && mgroup != null)
                                {
                                    mgroup.Clear();
                                    if (this.TempDefn.MultiValue)
                                    {
                                        // In the multi-value case, each comma-separated code is
                                        // paired with the description at the same position, or
                                        // with an empty description when there are fewer
                                        // descriptions.
                                        for (int i = 0; i < CodeList.Count(); i++)
                                        {
                                            mgroup.AddUserInternal(dBSource.NewUser(enUserFlage.Disabled, enUserType.Default, "", CodeList[i], DescriptionList.Count() > i ? DescriptionList[i] : "", "", "", null));
                                        }
                                    }
                                    else
                                    {
                                        mgroup.AddUserInternal(dBSource.NewUser(enUserFlage.Disabled, enUserType.Default, "", Code, Description, "", "", null));
                                    }
                                    if (this.TempDefn.IsUserList)
                                    {
                                        mgroup.Modify();
                                    }
                                }
                            }
                            else
                            {
                                // The temporary group is filled from the current value each time
                                // it is created, and it is not saved here.
                                mgroup = dBSource.NewGroup("", "", enGroupType.TempGroup, "");
                                if (mgroup != null)
                                {
                                    if (this.TempDefn.MultiValue)
                                    {
                                        for (int i = 0; i < CodeList.Count(); i++)
                                        {
                                            mgroup.AddUserInternal(dBSource.NewUser(enUserFlage.Disabled, enUserType.Default, "", CodeList[i], DescriptionList.Count() > i ? DescriptionList[i] : "", "", "", null));
                                        }
                                    }
                                    else
                                    {
                                        mgroup.AddUserInternal(dBSource.NewUser(enUserFlage.Disabled, enUserType.Default, "", Code, Description, "", "", null));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged and mgroup keeps whatever it held at the time. If that
                        // is null, the next read tries again.
                        this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, "", this.dBSource.IsDebug ? ex.ToString() : ex.Message);
                    }
                }
                return mgroup;
            }
        }
        /// <summary>
        /// Collects users taken from earlier values across calls. It is created when first needed
        /// and not cleared in this class.
        /// </summary>
        public List<User> DeleteUserList;
        /// <summary>
        /// Applies a changed user-type value to access rights, but only when the definition's
        /// Security is non-zero and the value is modified or new. Named user lists grant rights to
        /// the group as a whole. Otherwise the users in OldGroup lose access and the users in the
        /// current group gain it. The access entry is then saved, and project groups are updated up
        /// the parent chain and, where the definition tree has project groups, down through child
        /// projects.
        /// </summary>
        public bool SetUserRigth()
        {
            try
            {
                this.mToStringList = null;
                if (this.TempDefn == null)
                {
                    return false;
                }
                if (this.TempDefn.Attr_type == enAttrType.User)
                {
                    if ((this.StatusModify || this.StatusNew))
                    {
                        if (this.TempDefn.Security != 0)
                        {
                            AcceData acceData;
                            if (this.Project != null)
                            {
                                // Uses the first entry of the owner's acceDataList. An empty list
                                // throws, and the method then logs the error and returns false.
                                acceData = this.Project.acceDataList[0];
                            }
                            else
                            {
                                acceData = this.Doc.acceDataList[0];
                            }
                            if (this.TempDefn.IsUserList)
                            {
                                if (this.group == null)
                                {
                                    // With no group there is nothing to grant, so the method
                                    // returns true before saving or touching project groups.
                                    return true;
                                }
                                acceData.AddAcce(this.group, this.TempDefn.Security, this.TempDefn);
                            }
                            else
                            {
                                if (group == null && OldGroup == null)
                                {
                                    return true;
                                }
                                // The users of the old value lose their access granted by this
                                // definition and are also added to DeleteUserList.
                                if (OldGroup != null && OldGroup.UserList != null && OldGroup.UserList.Count > 0)
                                {
                                    acceData.DelAcce(OldGroup.UserList);
                                    if (DeleteUserList == null)
                                    {
                                        DeleteUserList = new List<User>();
                                    }
                                    DeleteUserList.AddRange(OldGroup.UserList.ToList());
                                }
                                if (group != null)
                                {
                                    foreach (User user in group.UserList)
                                    {
                                        // Each user in the current group is granted the
                                        // definition's Security level one by one.
                                        acceData.AddAcce(user, this.TempDefn.Security, TempDefn);
                                    }
                                }
                            }
                            if (acceData != null)
                            {
                                acceData.Save();
                            }
                            // Walks from the owning project, or the document's project, up to the
                            // root, updating the groups of each project.
                            Project proj = (this.Project != null ? this.Project : this.Doc.Project);

                            while (proj != null)
                            {
                                this.SetProjectGroupRight(proj);
                                proj = proj.ParentProject;
                            }
                            // Descends only for project-owned values whose definition tree has
                            // project groups. A child's own children are queued only when that
                            // child's definition tree also has them. Example: root P with children
                            // C1 and C2 visits C1, then C2, then their qualifying children.
                            if (this.Project != null && this.Project.TempDefn != null && TempDefnHaveProjectGroup(this.Project.TempDefn))
                            {
                                List<Project> projects = new List<Project>();
                                projects.AddRange(this.Project.ChildProjectList);
                                while (projects.Count() > 0)
                                {
                                    proj = projects[0];
                                    SetProjectGroupRight(proj);
                                    projects.RemoveAt(0);
                                    if (TempDefnHaveProjectGroup(proj.TempDefn))
                                    {
                                        projects.AddRange(proj.ChildProjectList);
                                    }

                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, "", this.dBSource.IsDebug ? ex.ToString() : ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Breadth-first search of a definition's descendants, not the definition itself, for any
        /// with a non-empty ProjectGroupList. It returns false for a null definition or one with no
        /// children.
        /// </summary>
        private bool TempDefnHaveProjectGroup(TempDefn td)
        {
            if (td == null)
            {
                return false;
            }
            if (td.ChildTempDefnList == null)
            {
                return false;
            }
            if (td.ChildTempDefnList.Count() == 0)
            {
                return false;
            }
            List<TempDefn> ChildTempDefnList = new List<TempDefn>();
            ChildTempDefnList.AddRange(td.ChildTempDefnList);
            while (ChildTempDefnList.Count() > 0)
            {
                td = ChildTempDefnList[0];
                if (td.ProjectGroupList != null && td.ProjectGroupList.Count() > 0)
                {
                    return true;
                }
                ChildTempDefnList.RemoveAt(0);
                if (td.ChildTempDefnList != null)
                {
                    ChildTempDefnList.AddRange(td.ChildTempDefnList);
                }
            }
            return false;
        }
        /// <summary>
        /// For each group of the project, it looks for a project-group entry in the definition
        /// whose evaluated code names that group, ignoring case. The entry must also list ALL or
        /// this attribute's keyword among its roles, or have a code containing ALLGOURP or
        /// ALLGROUP. A matching group takes this value's users, the group is written, and when its
        /// members changed the project is stamped and saved, and a refresh is requested. Errors are
        /// logged and not rethrown.
        /// </summary>
        private void SetProjectGroupRight(Project proj)
        {
            try
            {
                if (proj.groupList != null && proj.groupList.Count > 0 && proj.TempDefn != null && proj.TempDefn.ProjectGroupList != null && proj.TempDefn.ProjectGroupList.Count > 0)
                {
                    foreach (Group projGroup in proj.groupList)
                    {
                        bool allgroup = false;
                        bool ingroup = false;
                        foreach (TempProjectGroup tpg in proj.TempDefn.ProjectGroupList)
                        {
                            if (proj.ExcuteDefnExpression(tpg.Code)[0].ToUpper() == projGroup.O_groupname.ToUpper())
                            {
                                if (tpg.RoleList.Contains("ALL") || tpg.RoleList.Contains(TempDefn.KeyWord) || tpg.Code.ToUpper().Contains("ALLGOURP") || tpg.Code.ToUpper().Contains("ALLGROUP"))
                                {
                                    if (tpg.RoleList.Contains("ALL") || tpg.Code.ToUpper().Contains("ALLGOURP") || tpg.Code.ToUpper().Contains("ALLGROUP"))
                                    {
                                        // Entries that cover all roles keep existing members: old
                                        // users are not removed from such groups.
                                        allgroup = true;
                                    }
                                    ingroup = true;
                                    break;
                                }
                            }
                        }

                        if (ingroup)
                        {
                            bool IsModify = false;
                            // For a named user list, the attribute's whole group is placed under
                            // the project group, and the project counts as modified in every case.
                            if (this.TempDefn.IsUserList)
                            {
                                IsModify = true;
                                this.group.ParentGroup = projGroup;
                                this.group.Modify();
                            }
                            else
                            {
                                // Removes the users of the earlier value. IsModify becomes true
                                // only when DeleteUser reports that a user was really removed.
                                if (OldGroup != null && OldGroup.UserList != null && !allgroup)
                                {
                                    foreach (User itemUser in OldGroup.UserList)
                                    {
                                        if (projGroup.DeleteUser(itemUser))
                                        {
                                            IsModify = true;
                                        }
                                    }
                                }
                                if (group != null && group.UserList != null)
                                {
                                    foreach (User itemUser in group.UserList)
                                    {
                                        // IsModify also becomes true when AddUserInternal reports
                                        // that a user was really added, so repeat calls with the
                                        // same users do not touch the project.
                                        if (projGroup.AddUserInternal(itemUser))
                                        {
                                            IsModify = true;
                                        }
                                    }
                                }
                            }
                            // The project group is written even when no user was added or removed.
                            projGroup.Write();
                            if (IsModify)
                            {
                                // The project is stamped with local time, unlike UpDateTime, which
                                // comes from the server clock.
                                proj.O_updatetime = DateTime.Now;
                                proj.Updater = this.dBSource.LoginUser;
                                proj.Modify();
                                try
                                {
                                    // Failures of the refresh request are ignored, so they do not
                                    // affect the rights already written.
                                    dBSource.RemoteShareDBSource.AddRefreshProject(proj.O_projectno);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, this.TempDefn.ToString, dBSource.IsDebug ? ex.ToString() : ex.Message);
            }
        }

        /// <summary>
        /// Runs the actions configured for this value. If the value changed and the old group had
        /// users, it first cleans up what the old users had: user-custom projects they manage, and
        /// the messages and tasks tagged with the owner's keyword. Then it creates tasks from
        /// TaskTemp items, and in a second pass runs logic-project, SQL, user-message, file-export
        /// and plug-in items. It returns true for a null or empty list; any exception is logged and
        /// returns false.
        /// </summary>
        public bool RunScript(List<object> ActiveList)
        {
            try
            {
                if (ActiveList == null)
                {
                    return true;
                }
                if (ActiveList.Count() == 0)
                {
                    return true;
                }
                #region
                // The keyword is held in an object so the hand-built expressions below can read it
                // as a field of a constant, which LINQ to SQL turns into a query parameter.
                KeywordHolder allArg = new KeywordHolder();
                if (this.Doc != null)
                {
                    allArg.keyword = Doc.KeyWord;
                }
                else
                {
                    allArg.keyword = Project.KeyWord;
                }
                // Cleanup runs only when the old group has users and Code differs from OldCode.
                // Both are set by SetCodeDesc.
                if (this.OldGroup != null && this.OldGroup.AllUserList.Count() > 0 && this.Code != this.OldCode)
                {
                    #region [消息处理]
                    if (this.Doc != null)
                    {
                        List<Doc> dcLst = this.Doc.ShortDocList;
                        if (dcLst != null)
                        {
                            foreach (Doc dc in dcLst)
                            {
                                // Short documents in user-custom projects whose manager was one of
                                // the old users are deleted, together with their logic project.
                                if (dc.Project.O_type == enProjectType.UserCustom && CDMS.ContainsUser(this.OldGroup.AllUserList, dc.Project.Manager))
                                {
                                    dc.Delete();
                                    dc.Project.DeleteLogicProject();
                                }
                            }
                        }
                    }
                    else if (this.Project != null)
                    {
                        List<Project> prjLst = this.Project.ShortProjectList;
                        if (prjLst != null)
                        {
                            foreach (Project pj in prjLst)
                            {
                                // In the same way, user-custom short projects managed by an old
                                // user lose their logic project.
                                if (pj.O_type == enProjectType.UserCustom && CDMS.ContainsUser(this.OldGroup.AllUserList, pj.Manager))
                                {
                                    pj.DeleteLogicProject();
                                }
                            }
                        }
                    }
                    #endregion
                    #region [消息处理]
                    // Message and task cleanup runs under muxConsole. Any failure inside it is
                    // swallowed, so the actions below still run.
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        int RecordCount;
                        System.Data.Linq.Table<Message> msgTable = dBSource.DContext.Message;
                        // Builds the filter m => m.Note == keyword by hand, using string equality,
                        // so the Message table is filtered on the server.
                        ParameterExpression ppaNode = System.Linq.Expressions.Expression.Parameter(typeof(Message), "m");
                        MethodInfo ppiNode = typeof(Message).GetMethod("get_Note", new Type[0]);
                        MemberExpression pmeNode = System.Linq.Expressions.Expression.Property(ppaNode, ppiNode);
                        ConstantExpression vClass = System.Linq.Expressions.Expression.Constant(allArg);
                        FieldInfo vField = typeof(KeywordHolder).GetField("keyword");
                        MemberExpression vmField = System.Linq.Expressions.Expression.Field(vClass, vField);
                        MethodInfo condTrueMtd = typeof(string).GetMethod("op_Equality", new Type[] { typeof(string), typeof(string) });

                        BinaryExpression peNode = System.Linq.Expressions.Expression.Equal(pmeNode, vmField, false, condTrueMtd);

                        List<Message> msgLst = msgTable
                            .Where(System.Linq.Expressions.Expression.Lambda<Func<Message, bool>>(peNode, ppaNode))
                            .ToList();
                        foreach (Message msg in msgLst)
                        {
                            msg.dBSource = dBSource;
                            if (msg.UserList != null)
                            {
                                // RecordCount starts at the number of recipients and drops for
                                // each recipient who is one of the old users. At zero, the message
                                // and any task it has are deleted. Example: with 3 recipients and
                                // 2 of them old users, 1 remains and the message stays.
                                RecordCount = msg.UserList.Count();
                                foreach (MsgUser mu in msg.UserList)
                                {
                                    mu.dBSource = dBSource;
                                    foreach (User u in this.OldGroup.AllUserList)
                                    {
                                        if (u.O_userno == mu.UserID)
                                        {
                                            mu.Delete();
                                            RecordCount--;
                                            break;
                                        }
                                    }
                                }
                                if (RecordCount == 0)
                                {
                                    msg.Delete();
                                    if (msg.task != null)
                                    {
                                        msg.task.dBSource = this.dBSource;
                                        msg.task.Delete();
                                    }
                                }
                            }
                        }
                        System.Data.Linq.Table<Task> tskTable = dBSource.DContext.Task;
                        // Same filter on Task.O_Note. Each task assigned to one of the old users
                        // is deleted.
                        ParameterExpression ppaNode2 = System.Linq.Expressions.Expression.Parameter(typeof(Task), "t");
                        MethodInfo ppiNode2 = typeof(Task).GetMethod("get_O_Note", new Type[0]);
                        MemberExpression pmeNode2 = System.Linq.Expressions.Expression.Property(ppaNode2, ppiNode2);
                        ConstantExpression vClass2 = System.Linq.Expressions.Expression.Constant(allArg);
                        FieldInfo vField2 = typeof(KeywordHolder).GetField("keyword");
                        MemberExpression vmField2 = System.Linq.Expressions.Expression.Field(vClass2, vField2);
                        MethodInfo condTrueMtd2 = typeof(string).GetMethod("op_Equality", new Type[] { typeof(string), typeof(string) });

                        BinaryExpression peNode2 = System.Linq.Expressions.Expression.Equal(pmeNode2, vmField2, false, condTrueMtd2);

                        List<Task> Tsk = tskTable
                            .Where(System.Linq.Expressions.Expression.Lambda<Func<Task, bool>>(peNode2, ppaNode2))
                            .ToList();
                        foreach (Task task in Tsk)
                        {
                            task.dBSource = dBSource;
                            foreach (User u in this.OldGroup.AllUserList)
                            {
                                if (u.O_userno == task.O_UserID)
                                {
                                    task.Delete();
                                    break;
                                }
                            }
                        }
                    }
                    catch
                    { }
                    finally
                    {
                        dBSource.muxConsole.ReleaseMutex();
                    }
                    #endregion
                }
                #endregion
                #region 任务
                List<Task> taskList = new List<Task>();
                foreach (object ActiveItem in ActiveList)
                {
                    if (ActiveItem != null)
                    {
                        List<Task> taskSrc = null;
                        // The first pass handles only TaskTemp items, matched by the exact name of
                        // the runtime type.
                        if (ActiveItem.GetType().Name == "TaskTemp")
                        {
                            #region 生成任务
                            TaskTemp taskTemplat = (TaskTemp)ActiveItem;
                            if (this.Doc != null)
                            {
                                taskSrc = taskTemplat.CreateTask(this.Doc);
                            }
                            else
                            {
                                taskSrc = taskTemplat.CreateTask(this.Project);
                            }
                            if (taskSrc != null)
                            {
                                foreach (Task item in taskSrc)
                                {
                                    // Each new task is tagged with the owner's keyword in O_Note,
                                    // which is what the cleanup above searches for when the value
                                    // changes again.
                                    item.O_Note = allArg.keyword;
                                    item.Modify();
                                }
                            }
                            #endregion
                        }
                        if (taskSrc != null)
                        {
                            foreach (Task task in taskSrc)
                            {
                                taskList.Add(task);
                            }
                        }
                    }
                }
                #endregion
                #region 执行Defn.
                // The second pass also matches by exact type name, so types derived from these
                // actions are skipped, except DefPlugin, which is tested with is.
                foreach (object ActiveItem in ActiveList)
                {
                    if (ActiveItem != null)
                    {
                        #region defLogicproject
                        if (ActiveItem.GetType().Name == "DefLogicProject")
                        {
                            #region 生成逻辑项目
                            DefLogicProject dlp = (DefLogicProject)ActiveItem;
                            if (this.Doc != null)
                            {
                                dlp.CreateLogicProject(this.Doc);
                            }
                            else
                            {
                                dlp.CreateLogicProject(this.Project);
                            }
                            #endregion
                        }
                        #endregion
                        #region DefExcuteSQL
                        else if (ActiveItem.GetType().Name == "DefExcuteSQL")
                        {
                            #region 执行SQL
                            DefExcuteSQL excuteSql = (DefExcuteSQL)ActiveItem;
                            if (this.Doc != null)
                            {
                                excuteSql.ExceteSQL(this.Doc);
                            }
                            else
                            {
                                excuteSql.ExceteSQL(this.Project);
                            }
                            #endregion
                        }
                        #endregion
                        #region DefUserMessage
                        else if (ActiveItem.GetType().Name == "DefUserMessage")
                        {
                            #region 通知用户
                            DefUserMessage defMsg = (DefUserMessage)ActiveItem;
                            if (this.Doc != null)
                            {
                                // The message goes to this single owner, passed in the document
                                // list or the project list argument according to its kind. It
                                // carries the same keyword that the cleanup above compares with
                                // Message.Note.
                                defMsg.SendMessage(this.Doc, null, new List<Doc>() { this.Doc }, allArg.keyword);
                            }
                            else
                            {
                                defMsg.SendMessage(this.Project, new List<Project>() { this.Project }, null, allArg.keyword);
                            }
                            #endregion
                        }
                        #endregion
                        #region DefOutFile
                        else if (ActiveItem.GetType().Name == "DefOutFile")
                        {
                            #region 文件导出
                            DefOutFile DefOut = (DefOutFile)ActiveItem;
                            if (this.Doc != null)
                            {
                                // File export runs only for values owned by a document.
                                DefOut.ExportFile(this.Doc);
                            }
                            #endregion
                        }
                        #endregion
                        else if (ActiveItem is DefPlugin)
                        {
                            var dp = ActiveItem as DefPlugin;
                            if (!string.IsNullOrEmpty(dp.O_DLL))
                            {
                                // The plug-in setting must split into exactly four parts: assembly
                                // path, namespace, class and method name.
                                List<string> spt = ParseDllString(dp.O_DLL);
                                if (spt != null)
                                {
                                    string DLLPATH = spt[0];
                                    string DLLNAMESPACE = spt[1];
                                    string DLLCLASS = spt[2];
                                    string DLLFUCTION = spt[3];
                                    List<string> dlla = new List<string>();
                                    dlla.Add(DLLPATH);
                                    foreach (var dllAssembl in dlla)
                                    {
                                        string dllFile = dllAssembl;
                                        // A path with no colon after its first character is
                                        // appended to Application.StartupPath as it is, so it
                                        // needs its own leading separator, for example
                                        // \Plugins\p.dll.
                                        if (dllFile.IndexOf(':') <= 0)
                                        {
                                            dllFile = Application.StartupPath + dllFile;
                                        }
                                        if (!File.Exists(dllFile))
                                        {
                                            continue;
                                        }

                                        // Only existing files ending in .dll, ignoring case, are
                                        // loaded.
                                        if (!dllFile.ToLower().EndsWith(".dll"))
                                        {
                                            continue;
                                        }

                                        Assembly ab = Assembly.LoadFile(dllFile);
                                        if (ab == null)
                                        {
                                            continue;
                                        }

                                        Type t = ab.GetType(DLLNAMESPACE + "." + DLLCLASS);
                                        if (t != null)
                                        {
                                            // The method is found by name alone and invoked as a
                                            // static method with one argument, a List<object>
                                            // holding this AttrData. Its exceptions are logged as
                                            // warnings and do not stop the remaining actions.
                                            MethodInfo m = t.GetMethod(DLLFUCTION);
                                            if (m != null)
                                            {
                                                object[] o = new object[] { new List<object>() { this } };
                                                try
                                                {
                                                    m.Invoke(null, o);
                                                }
                                                catch (Exception ex)
                                                {
                                                    dBSource.CDMSLog(enLogLevel.Warnning, "执行插件:" + dp.O_Code + "_" + dp.O_Description + "," + dp.O_DLL, dBSource.IsDebug ? ex.ToString() : ex.Message);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return true;
                #endregion
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, this.TempDefn.ToString, dBSource.IsDebug ? ex.ToString() : ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Splits on '&lt;' and '&gt;' and keeps the non-empty pieces, returning them only when
        /// there are exactly four. Example:
        /// "&lt;\Plugins\p.dll&gt;&lt;Ns&gt;&lt;Cls&gt;&lt;Run&gt;" gives the path, Ns, Cls and
        /// Run. Anything else returns null.
        /// </summary>
        private List<string> ParseDllString(string dllString)
        {
            try
            {
                if (string.IsNullOrEmpty(dllString))
                {
                    return null;
                }

                List<string> rtn = new List<string>();
                char[] sp = { '<', '>' };

                string[] sstr = dllString.Split(sp);
                if (sstr == null || sstr.Length < 4)
                {
                    return null;
                }

                foreach (string s in sstr)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        rtn.Add(s);
                    }
                }

                if (rtn.Count != 4)
                {
                    return null;
                }

                return rtn;
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, dBSource.IsDebug ? ex.ToString() : ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Lower numeric bound from TempDefn.RefCode_Expression, evaluated on the owner and worked
        /// out once. If parsing fails or there is no expression, it stays 0. When both owners are
        /// set, the Project result wins because it is evaluated last.
        /// </summary>
        float mMinInt;
        bool findMinInt = false;
        public float MinInt
        {
            get
            {
                if (!findMinInt)
                {
                    if (this.TempDefn != null && !string.IsNullOrEmpty(this.TempDefn.RefCode_Expression))
                    {
                        try
                        {
                            if (this.Doc != null)
                            {
                                mMinInt = float.Parse(this.Doc.ExcuteDefnExpression(this.TempDefn.RefCode_Expression)[0]);
                            }
                            if (this.Project != null)
                            {
                                mMinInt = float.Parse(this.Project.ExcuteDefnExpression(this.TempDefn.RefCode_Expression)[0]);
                            }
                        }
                        catch
                        {

                        }
                    }
                    findMinInt = true;
                }
                return mMinInt;
            }
        }
        float mMaxInt;
        bool findMaxInt = false;
        /// <summary>
        /// Upper numeric bound from TempDefn.RefDesc_Expression, with the same caching and fallback
        /// to 0 as MinInt.
        /// </summary>
        public float MaxInt
        {
            get
            {
                if (!findMaxInt)
                {
                    if (this.TempDefn != null && !string.IsNullOrEmpty(this.TempDefn.RefDesc_Expression))
                    {
                        try
                        {
                            if (this.Doc != null)
                            {
                                mMaxInt = float.Parse(this.Doc.ExcuteDefnExpression(this.TempDefn.RefDesc_Expression)[0]);
                            }
                            if (this.Project != null)
                            {
                                mMaxInt = float.Parse(this.Project.ExcuteDefnExpression(this.TempDefn.RefDesc_Expression)[0]);
                            }
                        }
                        catch
                        {

                        }

                    }
                    findMaxInt = true;
                }
                return mMaxInt;
            }
        }
        DateTime mMinDateTime;
        bool findMinDateTime = false;

        /// <summary>
        /// Shares RefCode_Expression with MinInt but parses it as a date. A failure leaves
        /// DateTime.MinValue, the default of the field.
        /// </summary>
        public DateTime MinDateTime
        {
            get
            {
                if (!findMinDateTime)
                {
                    if (this.TempDefn != null && !string.IsNullOrEmpty(this.TempDefn.RefCode_Expression))
                    {
                        try
                        {
                            if (this.Doc != null)
                            {
                                mMinDateTime = DateTime.Parse(this.Doc.ExcuteDefnExpression(this.TempDefn.RefCode_Expression)[0]);
                            }
                            if (this.Project != null)
                            {
                                mMinDateTime = DateTime.Parse(this.Project.ExcuteDefnExpression(this.TempDefn.RefCode_Expression)[0]);
                            }
                        }
                        catch
                        {

                        }
                    }
                    findMinDateTime = true;
                }
                return mMinDateTime;
            }
        }
        DateTime mMaxDateTime;
        bool findMaxDateTime = false;

        /// <summary>
        /// Upper date bound from RefDesc_Expression. A failure leaves DateTime.MinValue.
        /// </summary>
        public DateTime MaxDateTime
        {
            get
            {
                if (!findMaxDateTime)
                {
                    if (this.TempDefn != null && !string.IsNullOrEmpty(this.TempDefn.RefDesc_Expression))
                    {
                        try
                        {
                            if (this.Doc != null)
                            {
                                mMaxDateTime = DateTime.Parse(this.Doc.ExcuteDefnExpression(this.TempDefn.RefDesc_Expression)[0]);
                            }
                            if (this.Project != null)
                            {
                                mMaxDateTime = DateTime.Parse(this.Project.ExcuteDefnExpression(this.TempDefn.RefDesc_Expression)[0]);
                            }
                        }
                        catch
                        {

                        }

                    }
                    findMaxDateTime = true;
                }
                return mMaxDateTime;
            }
        }
        /// <summary>
        /// For string definitions RefCode_Expression is returned unchanged for use as a validation
        /// pattern. Other types get null.
        /// </summary>
        public string RegString
        {
            get
            {
                if (this.TempDefn != null && this.TempDefn.Data_Type == enDateType.String && !string.IsNullOrEmpty(this.TempDefn.RefCode_Expression))
                {
                    return this.TempDefn.RefCode_Expression;
                }
                return null;
            }
        }
        /// <summary>
        /// 判断是否可以编辑该值
        /// </summary>
        /// <returns></returns>
        private bool HasRight()
        {
            // Editing needs CanEdit. A project is then refused only when both the project write
            // right and the attribute-edit write right are explicitly false and the parent access
            // data gives no PWrite; a document follows the same rule with DWrite. Missing access
            // data or rights objects count as allowed.
            if (!CanEdit)
            {
                return false;
            }

            AcceData a = null;
            if (Project != null)
            {
                a = Project.acceData;
                // Example: Right.PWrite false, EditAttrRigth.PWrite false and no parent write
                // right give false. If any one of these is true, editing is allowed.
                if ((a != null && a.Right != null && !a.Right.PWrite && a.EditAttrRigth != null && !a.EditAttrRigth.PWrite) && 
                    (this.Project.ParentAcceData ==null ||  this.Project.ParentAcceData.Right == null || !this.Project.ParentAcceData.Right.PWrite)  )
                {
                    return false;
                }
            }
            else if (Doc != null)
            {
                a = Doc.acceData;
                if ((a != null && a.Right != null && !a.Right.DWrite && a.EditAttrRigth != null && !a.EditAttrRigth.DWrite)  )
                {
                    if (this.Doc.ParentAcceData == null || this.Doc.ParentAcceData.Right == null || !this.Doc.ParentAcceData.Right.DWrite)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// 获得属性的XML字符串
        /// </summary>
        /// <returns></returns>
        public string GetAttrDataXml()
        {
            // Builds the XML by string concatenation. It writes one Value element with the right,
            // type flags and date bounds, then one escaped element for each selectable value and
            // each displayed value. TempDefn must be set. The Value attributes use the default
            // string forms of bool, enum and DateTime.
            string XmlData = "<Data><AttrData>";
            string XmlDataTemp = "<Value HasRight=\"{0}\" Attr_type=\"{1}\" MultiValue=\"{2}\" Data_Type=\"{3}\" MinDateTime=\"{4}\" MaxDateTime=\"{5}\" />";

            XmlData = XmlData + string.Format(XmlDataTemp,
                    HasRight(),
                    TempDefn.Attr_type, TempDefn.MultiValue, TempDefn.Data_Type,
                    MinDateTime, MaxDateTime);

            if (ShowDataList != null && ShowDataList.Count > 0)
            {
                foreach (string item in ShowDataList)
                {
                    XmlData = XmlData + string.Format("<ShowDataList>{0}</ShowDataList>",
                        System.Security.SecurityElement.Escape(item));
                }
            }
            if (ToStringList != null && ToStringList.Count > 0)
            {
                foreach (string item in ToStringList)
                {
                    XmlData = XmlData + string.Format("<ToStringList>{0}</ToStringList>",
                        System.Security.SecurityElement.Escape(item));
                }
            }
            XmlData = XmlData + "</AttrData></Data>";
            return XmlData;
        }

        /// <summary>
        /// Stores the combined string, then saves the owner's attribute list and the owner with a
        /// local timestamp. A Project also triggers dBSource.RefreshProject. Returns the new
        /// display text, or an empty string when SetCodeDesc reports false.
        /// </summary>
        public string SetCodeDescAndSave(string newValue)
        {
            if (SetCodeDesc(newValue))
            {
                if (Project != null && Project.AttrDataList != null)
                {
                    Project.AttrDataList.SaveData();
                    Project.O_updatetime = DateTime.Now;
                    Project.Modify();
                    Project.dBSource.RefreshProject(Project.O_projectno);
                }
                else if (Doc != null && Doc.AttrDataList != null)
                {
                    Doc.AttrDataList.SaveData();
                    Doc.O_updatetime = DateTime.Now;
                    Doc.Modify();
                }
                return ToString;
            }
            return "";
        }
        #endregion 扩展属性

        /// <summary>
        /// Holds the keyword read by the expression trees in RunScript. The field must stay public
        /// and named keyword, because GetField looks it up by that name.
        /// </summary>
        private sealed class KeywordHolder
        {
            public string keyword;
        }
    }
}
