/*
 * Maps one row of dbo.CDMS_DefWorkState: a state of a workflow definition (O_DefWorkFlowNo), with
 * who works in it (O_Role, O_ReplaceRole, O_Union), the rights it grants (O_mask), its place in
 * the designer (O_X, O_Y), the assemblies called on entering and leaving it, and its branches
 * (the CDMS_DefStateBranch rows with its O_No in O_DefWorkStateNo). A nested workflow is a state
 * that refers to the first state of another definition (RefDefWorkState).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace MELNOVO.CDMS.Server
{
    /// <summary>A condition of a state: when KeyWord has Value, the workflow goes to state StateCode.</summary>
    [Serializable]
    public struct stStateCondition
    {
        /// <summary>
        /// Written as the fifth tab-separated field of a ConditionList line and read back with
        /// int.Parse.
        /// </summary>
        public int Index;
        /// <summary>
        /// No text field of a condition may hold a tab or a newline. ConditionList splits lines on
        /// newlines and fields on tabs, and any line that does not come back with exactly five
        /// fields is dropped.
        /// </summary>
        public string KeyWord;
        public string Value;
        /// <summary>
        /// Stored as given; nothing here checks that a state with this code exists.
        /// </summary>
        public string StateCode;
        public string StateDesc;
    }

    /// <summary>
    /// A state row that caches its definition through the association, the state it refers to, and
    /// its branches. SaveData writes the state and then each loaded branch, and NewDefStateBranch
    /// writes a branch at once.
    /// </summary>
    [Serializable]
    [Table(Name="dbo.CDMS_DefWorkState")]
    public class DefWorkState : Table, INotifyPropertyChanging, INotifyPropertyChanged, ISerializable
    {
        /// <summary>
        /// One shared argument with an empty name, because SendPropertyChanging never names the
        /// property.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        private int _O_No;
        private int _O_DefWorkFlowNo;
        private string _O_Code;
        private string _O_Description;
        private int _O_Index;
        private string _O_Role;
        private string _O_ReplaceRole;
        private bool? _O_Union;
        private bool _O_AutoJump;
        private int _O_WorkingTime;
        private int _O_mask;
        private int? _O_X;
        private int? _O_Y;
        private string _O_IntoActiveDLL;
        private string _O_LeavActiveDLL;
        private int? _O_RefDefWorkStateNo;
        private bool _StartSelectUser;
        private string _DefualtAuditList;
        private string _ICON;
        /// <summary>ConditionList as text: one condition a line, its fields split by tabs.</summary>
        [Column(Name="o_conditionlist", DbType="NVarChar(2000)", UpdateCheck=UpdateCheck.Never)]
        private string _O_ConditionList;

        /// <summary>
        /// Holds the parent DefWorkFlow for the FK_DefWorkState_DefWorkFlow association. EntityRef
        /// is a struct, so the field itself is never null.
        /// </summary>
        private EntityRef<DefWorkFlow> _DefWorkFlow;
        /// <summary>
        /// Null until DefStateBranchList is read. SaveData reads this field, so branches that were
        /// never loaded are left untouched.
        /// </summary>
        private List<DefStateBranch> mDefStateBranchList;
        /// <summary>
        /// Cache behind RefDefWorkState, cleared whenever O_RefDefWorkStateNo takes a new value.
        /// </summary>
        private DefWorkState mRefDefWorkState;

        public DefWorkState()
        {
            // A default EntityRef holds no entity and has HasLoadedOrAssignedValue false. The
            // defWorkFlow setter uses that flag to tell this state apart from an assigned null.
            _DefWorkFlow = default(EntityRef<DefWorkFlow>);
        }

        /// <summary>
        /// Restores every mapped value under the keys GetObjectData writes. The association, the
        /// branch list and the referred-state cache are not in the stream, so they start empty and
        /// the lists reload on first access.
        /// </summary>
        public DefWorkState(SerializationInfo info, StreamingContext context)
        {
            _O_No = info.GetInt32("O_No");
            _O_DefWorkFlowNo = info.GetInt32("O_DefWorkFlowNo");
            _O_Code = info.GetString("O_Code");
            _O_Description = info.GetString("O_Description");
            _O_Index = info.GetInt32("O_Index");
            _O_Role = info.GetString("O_Role");
            _O_ReplaceRole = info.GetString("O_ReplaceRole");
            // Nullable values go through GetValue with their nullable type, since
            // SerializationInfo has no typed getter for them; a stored null comes back as null.
            _O_Union = (bool?)info.GetValue("O_Union", typeof(bool?));
            _O_AutoJump = info.GetBoolean("O_AutoJump");
            _O_WorkingTime = info.GetInt32("O_WorkingTime");
            _O_mask = info.GetInt32("O_mask");
            _O_X = (int?)info.GetValue("O_X", typeof(int?));
            _O_Y = (int?)info.GetValue("O_Y", typeof(int?));
            _O_IntoActiveDLL = info.GetString("O_IntoActiveDLL");
            _O_LeavActiveDLL = info.GetString("O_LeavActiveDLL");
            _O_RefDefWorkStateNo = (int?)info.GetValue("O_RefDefWorkStateNo", typeof(int?));
            _StartSelectUser = info.GetBoolean("StartSelectUser");
            _DefualtAuditList = info.GetString("DefualtAuditList");
            _ICON = info.GetString("ICON");
            _O_ConditionList = info.GetString("O_ConditionList");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("O_No", _O_No);
            info.AddValue("O_DefWorkFlowNo", _O_DefWorkFlowNo);
            info.AddValue("O_Code", _O_Code);
            info.AddValue("O_Description", _O_Description);
            info.AddValue("O_Index", _O_Index);
            info.AddValue("O_Role", _O_Role);
            info.AddValue("O_ReplaceRole", _O_ReplaceRole);
            info.AddValue("O_Union", _O_Union, typeof(bool?));
            info.AddValue("O_AutoJump", _O_AutoJump);
            info.AddValue("O_WorkingTime", _O_WorkingTime);
            info.AddValue("O_mask", _O_mask);
            info.AddValue("O_X", _O_X, typeof(int?));
            info.AddValue("O_Y", _O_Y, typeof(int?));
            info.AddValue("O_IntoActiveDLL", _O_IntoActiveDLL);
            info.AddValue("O_LeavActiveDLL", _O_LeavActiveDLL);
            info.AddValue("O_RefDefWorkStateNo", _O_RefDefWorkStateNo, typeof(int?));
            info.AddValue("StartSelectUser", _StartSelectUser);
            info.AddValue("DefualtAuditList", _DefualtAuditList);
            info.AddValue("ICON", _ICON);
            info.AddValue("O_ConditionList", _O_ConditionList);
        }

        /// <summary>
        /// The generated identity is read back after the insert, so Write passes the real number to
        /// NewAudit.
        /// </summary>
        [Column(Name="o_no", Storage="_O_No", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int O_No { get { return _O_No; } set { if (_O_No != value) { SendPropertyChanging(); _O_No = value; SendPropertyChanged("O_No"); } } }

        [Column(Name="o_defworkflowno", Storage="_O_DefWorkFlowNo", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_DefWorkFlowNo { get { return _O_DefWorkFlowNo; } set { if (_O_DefWorkFlowNo != value) { SendPropertyChanging(); _O_DefWorkFlowNo = value; SendPropertyChanged("O_DefWorkFlowNo"); } } }

        [Column(Name="o_code", Storage="_O_Code", DbType="NVarChar(100) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
        public string O_Code { get { return _O_Code; } set { if (_O_Code != value) { SendPropertyChanging(); _O_Code = value; SendPropertyChanged("O_Code"); } } }

        [Column(Name="o_description", Storage="_O_Description", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
        public string O_Description { get { return _O_Description; } set { if (_O_Description != value) { SendPropertyChanging(); _O_Description = value; SendPropertyChanged("O_Description"); } } }

        [Column(Name="o_index", Storage="_O_Index", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_Index { get { return _O_Index; } set { if (_O_Index != value) { SendPropertyChanging(); _O_Index = value; SendPropertyChanged("O_Index"); } } }

        [Column(Name="o_role", Storage="_O_Role", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string O_Role { get { return _O_Role; } set { if (_O_Role != value) { SendPropertyChanging(); _O_Role = value; SendPropertyChanged("O_Role"); } } }

        [Column(Name="o_replacerole", Storage="_O_ReplaceRole", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string O_ReplaceRole { get { return _O_ReplaceRole; } set { if (_O_ReplaceRole != value) { SendPropertyChanging(); _O_ReplaceRole = value; SendPropertyChanged("O_ReplaceRole"); } } }

        [Column(Name="o_union", Storage="_O_Union", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
        public bool? O_Union { get { return _O_Union; } set { if (_O_Union != value) { SendPropertyChanging(); _O_Union = value; SendPropertyChanged("O_Union"); } } }

        [Column(Name="o_autojump", Storage="_O_AutoJump", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public bool O_AutoJump { get { return _O_AutoJump; } set { if (_O_AutoJump != value) { SendPropertyChanging(); _O_AutoJump = value; SendPropertyChanged("O_AutoJump"); } } }

        [Column(Name="o_workingtime", Storage="_O_WorkingTime", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_WorkingTime { get { return _O_WorkingTime; } set { if (_O_WorkingTime != value) { SendPropertyChanging(); _O_WorkingTime = value; SendPropertyChanged("O_WorkingTime"); } } }

        /// <summary>The rights the state's users get, as a Right mask.</summary>
        [Column(Name="o_mask", Storage="_O_mask", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_mask { get { return _O_mask; } set { if (_O_mask != value) { SendPropertyChanging(); _O_mask = value; SendPropertyChanged("O_mask"); } } }

        [Column(Name="o_x", Storage="_O_X", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_X { get { return _O_X; } set { if (_O_X != value) { SendPropertyChanging(); _O_X = value; SendPropertyChanged("O_X"); } } }

        [Column(Name="o_y", Storage="_O_Y", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_Y { get { return _O_Y; } set { if (_O_Y != value) { SendPropertyChanging(); _O_Y = value; SendPropertyChanged("O_Y"); } } }

        [Column(Name="o_intoactivedll", Storage="_O_IntoActiveDLL", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string O_IntoActiveDLL { get { return _O_IntoActiveDLL; } set { if (_O_IntoActiveDLL != value) { SendPropertyChanging(); _O_IntoActiveDLL = value; SendPropertyChanged("O_IntoActiveDLL"); } } }

        [Column(Name="o_leavactivedll", Storage="_O_LeavActiveDLL", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string O_LeavActiveDLL { get { return _O_LeavActiveDLL; } set { if (_O_LeavActiveDLL != value) { SendPropertyChanging(); _O_LeavActiveDLL = value; SendPropertyChanged("O_LeavActiveDLL"); } } }

        /// <summary>
        /// Changing the number clears mRefDefWorkState before the change is announced, so the next
        /// read of RefDefWorkState queries the new number instead of returning the old state.
        /// </summary>
        [Column(Name="o_refdefworkstateno", Storage="_O_RefDefWorkStateNo", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_RefDefWorkStateNo { get { return _O_RefDefWorkStateNo; } set { if (_O_RefDefWorkStateNo != value) { SendPropertyChanging(); _O_RefDefWorkStateNo = value; mRefDefWorkState = null; SendPropertyChanged("O_RefDefWorkStateNo"); } } }

        /// <summary>The users of the next states are chosen when the workflow starts.</summary>
        [Column(Name="o_startselectuser", Storage="_StartSelectUser", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public bool StartSelectUser { get { return _StartSelectUser; } set { if (_StartSelectUser != value) { SendPropertyChanging(); _StartSelectUser = value; SendPropertyChanged("StartSelectUser"); } } }

        [Column(Name="o_defualtauditlist", Storage="_DefualtAuditList", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string DefualtAuditList { get { return _DefualtAuditList; } set { if (_DefualtAuditList != value) { SendPropertyChanging(); _DefualtAuditList = value; SendPropertyChanged("DefualtAuditList"); } } }

        [Column(Name="o_icon", Storage="_ICON", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
        public string ICON { get { return _ICON; } set { if (_ICON != value) { SendPropertyChanging(); _ICON = value; SendPropertyChanged("ICON"); } } }

        /// <summary>
        /// ThisKey O_DefWorkFlowNo and OtherKey O_No tie this state to its definition through the
        /// _DefWorkFlow field.
        /// </summary>
        [Association(Name="FK_DefWorkState_DefWorkFlow", Storage="_DefWorkFlow", ThisKey="O_DefWorkFlowNo", OtherKey="O_No", IsForeignKey=true)]
        public DefWorkFlow defWorkFlow
        {
            get
            {
                DefWorkFlow result = _DefWorkFlow.Entity;
                // A parent loaded by LINQ to SQL through the association has no dBSource of its
                // own. It is given this state's dBSource, so its members that use dBSource, such
                // as ToString and DefWorkStateList, work.
                if (result != null && result.dBSource == null)
                    result.dBSource = dBSource;
                return result;
            }
            set
            {
                // Returns early only when the same entity is already loaded or assigned. Assigning
                // null to a fresh state still passes, because the default EntityRef has no value
                // yet, so it sets O_DefWorkFlowNo to 0 and raises both events.
                if (_DefWorkFlow.Entity == value && _DefWorkFlow.HasLoadedOrAssignedValue)
                    return;
                SendPropertyChanging();
                _DefWorkFlow.Entity = value;
                // The key field is written directly rather than through O_DefWorkFlowNo, so a
                // single change event named defWorkFlow covers both. A null parent gives key 0.
                _O_DefWorkFlowNo = value != null ? value.O_No : 0;
                SendPropertyChanged("defWorkFlow");
            }
        }

        /// <summary>The state of another definition this one stands for (a nested workflow), or null.</summary>
        public DefWorkState RefDefWorkState
        {
            get
            {
                // Queried only while the cache is empty and a number is set. When no row has that
                // O_No, FirstOrDefault gives null, nothing is cached, and every later read queries
                // again.
                if (mRefDefWorkState == null && O_RefDefWorkStateNo != null)
                    mRefDefWorkState = dBSource.Bind(dBSource.DContext.DefWorkState.Where(s => s.O_No == O_RefDefWorkStateNo.Value)).FirstOrDefault();
                return mRefDefWorkState;
            }
            set
            {
                // Order matters here. Setting the number clears the cache when the number changes,
                // and the next line then stores the given state; in the reverse order, the cache
                // would be emptied and the next read would query again. Null clears both the
                // number and the cache.
                O_RefDefWorkStateNo = value != null ? value.O_No : (int?)null;
                mRefDefWorkState = value;
            }
        }

        /// <summary>The conditions, read from their column on each get and written back on set.</summary>
        public List<stStateCondition> ConditionList
        {
            get
            {
                // Builds a new list on every read, so changing the returned list or its items has
                // no effect until the whole list is assigned back.
                List<stStateCondition> list = new List<stStateCondition>();
                // Null text gives an empty list. For example, the line made of Status, OK, S2,
                // Checked and 3 joined by tabs gives one condition: KeyWord Status, Value OK,
                // StateCode S2, StateDesc Checked, Index 3.
                foreach (string line in (_O_ConditionList ?? "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] f = line.Split('\t');
                    // Lines with more or fewer than five fields are skipped without error. A fifth
                    // field that is not an integer makes int.Parse throw out of the getter.
                    if (f.Length == 5)
                        list.Add(new stStateCondition { KeyWord = f[0], Value = f[1], StateCode = f[2], StateDesc = f[3], Index = int.Parse(f[4]) });
                }
                return list;
            }
            set
            {
                // Fields are joined in the order the getter reads them, with Index last, so a list
                // assigned here reads back with the same values. A null list stores null, while an
                // empty list stores an empty string; both read back as an empty list.
                string text = value == null ? null : string.Join("\n", value.Select(c => string.Join("\t", c.KeyWord, c.Value, c.StateCode, c.StateDesc, c.Index)));
                // Compares the text, so assigning a list with the same content raises no events
                // and leaves StatusModify unset.
                if (_O_ConditionList != text)
                {
                    SendPropertyChanging();
                    _O_ConditionList = text;
                    SendPropertyChanged("ConditionList");
                }
            }
        }

        /// <summary>The branches that leave this state, loaded once.</summary>
        public List<DefStateBranch> DefStateBranchList
        {
            get
            {
                // Loaded once and in no set order; branches written later by other objects are not
                // seen in this list.
                if (mDefStateBranchList == null)
                    mDefStateBranchList = dBSource.Bind(dBSource.DContext.DefStateBranch.Where(b => b.O_DefWorkStateNo == O_No));
                return mDefStateBranchList;
            }
        }

        /// <summary>
        /// Hides object.ToString as a property, as DefWorkFlow does; Delete puts this text in its
        /// audit entry.
        /// </summary>
        public new string ToString { get { return dBSource.ToStrings(O_Code, O_Description); } }

        /// <summary>A new branch from this state to nextState, written at once; null when writing fails.</summary>
        public DefStateBranch NewDefStateBranch(string code, string description, string condition, DefWorkState nextState, bool nextIsNewState)
        {
            DefStateBranch branch = new DefStateBranch();
            branch.dBSource = dBSource;
            branch.defWorkState = this;
            branch.NextDefWorkState = nextState;
            branch.O_Code = code;
            branch.O_Description = description;
            branch.O_Condition = condition;
            branch.O_NextIsNewState = nextIsNewState;
            branch.StatusNew = true;
            // When Write fails, the branch is neither returned nor added to DefStateBranchList.
            if (!branch.Write())
                return null;
            // A list first loaded now already holds the new row.
            if (!DefStateBranchList.Contains(branch))
                DefStateBranchList.Add(branch);
            return branch;
        }

        /// <summary>Writes this state (inserting it when new) and its loaded branches.</summary>
        public bool SaveData()
        {
            // Every loaded branch is tried even after a failure, and the result is the AND of the
            // state's result and all the branch results.
            bool ok = Write();
            if (mDefStateBranchList != null)
            {
                foreach (DefStateBranch branch in mDefStateBranchList)
                    ok &= branch.SaveData();
            }
            return ok;
        }

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        /// <summary>
        /// Every changed value sets StatusModify, whether or not a listener is attached.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            StatusModify = true;
        }

        public override bool Write()
        {
            // Held from before the IsWriteToDataBase check until the finally block, so every
            // return path below releases it.
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!dBSource.IsWriteToDataBase)
                    return false;
                if (WriteDataBase)
                {
                    dBSource.DContext.DefWorkState.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    // Audited after the submit, when O_No holds the identity just read back.
                    dBSource.NewAudit(enActionType.DefWorkStateCreate, O_No);
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    return Modify();
                }
            }
            catch (Exception ex)
            {
                // Takes a failed insert back out of the shared DataContext's pending inserts, so a
                // later submit does not send it again.
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.DefWorkState.DeleteOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name,
                    CDMSServer.Properties.Resources.RsInsertSQLErr, dBSource.IsDebug ? ex.ToString() : ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
            return true;
        }

        public override bool Delete()
        {
            // Unlike Write, Delete does not check IsWriteToDataBase before queuing the delete.
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.DefWorkState.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                // The audit entry carries ToString and the computer name, since the row it
                // describes no longer exists after this submit.
                dBSource.NewAudit(enActionType.DefWorkStateDelete, O_No, ToString + " 操作计算机:" + dBSource.ComputerName);
                StatusDeleteToDB = true;
            }
            catch (Exception ex)
            {
                // If the delete is still pending after the failure, InsertOnSubmit is called on
                // the entity to counter the delete left queued in the shared DataContext.
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.DefWorkState.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name,
                    CDMSServer.Properties.Resources.RsDeleteSQLErr, ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
            return true;
        }

        public override bool Modify()
        {
            try
            {
                // Runs only when ModifyDataBase is true; otherwise the method returns true having
                // done nothing.
                if (ModifyDataBase)
                {
                    // Modify does not take muxConsole itself; when reached from Write, it runs
                    // under the lock taken there.
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.DefWorkStateModify, O_No);
                    StatusModifyToDB = true;
                }
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name,
                    CDMSServer.Properties.Resources.RsUpDateSQLErr, ex.Message);
                return false;
            }
            return true;
        }
    }
}
