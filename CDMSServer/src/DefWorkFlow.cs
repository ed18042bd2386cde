/*
 * Maps one row of dbo.CDMS_DefWorkFlow: a workflow definition, whose states are the
 * CDMS_DefWorkState rows with its O_No in O_DefWorkFlowNo. The designer adds states through
 * NewDefWorkState and stores the whole definition through SaveData.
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
    /// <summary>
    /// A definition row that also carries its states: DefWorkStateList loads them on demand,
    /// NewDefWorkState writes one at once, and SaveData writes the definition first and then each
    /// loaded state, each of which in turn writes its own loaded branches.
    /// </summary>
    [Serializable]
    [Table(Name="dbo.CDMS_DefWorkFlow")]
    public class DefWorkFlow : Table, INotifyPropertyChanging, INotifyPropertyChanged, ISerializable
    {
        /// <summary>
        /// One shared argument with an empty name, since SendPropertyChanging never names the
        /// property; reusing it saves an allocation on every setter call.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        private int _O_No;
        private string _O_Code;
        private string _O_Description;
        private bool _SetFileFinal;
        private bool? _O_MultAudit;
        /// <summary>
        /// Null until DefWorkStateList is first read. SaveData tests this field rather than the
        /// property, so saving never queries states that were not loaded.
        /// </summary>
        private List<DefWorkState> mDefWorkStateList;

        public DefWorkFlow() { }

        /// <summary>
        /// Restores the four values GetObjectData writes, under the same keys. The state list is
        /// not in the stream, so it stays null and loads on first access after deserialization.
        /// </summary>
        public DefWorkFlow(SerializationInfo info, StreamingContext context)
        {
            _O_No = info.GetInt32("O_No");
            _O_Code = info.GetString("O_Code");
            _O_Description = info.GetString("O_Description");
            _SetFileFinal = info.GetBoolean("SetFileFinal");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("O_No", _O_No);
            info.AddValue("O_Code", _O_Code);
            info.AddValue("O_Description", _O_Description);
            info.AddValue("SetFileFinal", _SetFileFinal);
        }

        /// <summary>
        /// IsDbGenerated with AutoSync.OnInsert reads the identity back into _O_No after the insert
        /// is submitted, which is why Write passes O_No to NewAudit only after DataBaseSubmit.
        /// Every Column names a Storage field, so LINQ to SQL fills values through the fields, and
        /// only assignments through the setters raise the events and set StatusModify.
        /// </summary>
        [Column(Name="o_no", Storage="_O_No", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int O_No { get { return _O_No; } set { if (_O_No != value) { SendPropertyChanging(); _O_No = value; SendPropertyChanged("O_No"); } } }

        /// <summary>
        /// UpdateCheck.Never keeps this and the other non-key columns out of the optimistic
        /// concurrency check, so an update is matched on o_no alone.
        /// </summary>
        [Column(Name="o_code", Storage="_O_Code", DbType="NVarChar(100) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
        public string O_Code { get { return _O_Code; } set { if (_O_Code != value) { SendPropertyChanging(); _O_Code = value; SendPropertyChanged("O_Code"); } } }

        [Column(Name="o_description", Storage="_O_Description", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
        public string O_Description { get { return _O_Description; } set { if (_O_Description != value) { SendPropertyChanging(); _O_Description = value; SendPropertyChanged("O_Description"); } } }

        /// <summary>The workflow's documents become final when it ends.</summary>
        [Column(Name="o_setfilefinal", Storage="_SetFileFinal", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public bool SetFileFinal { get { return _SetFileFinal; } set { if (_SetFileFinal != value) { SendPropertyChanging(); _SetFileFinal = value; SendPropertyChanged("SetFileFinal"); } } }

        /// <summary>Several users of a state audit together; false opens the single-audit workflow form.</summary>
        [Column(Name="o_multaudit", Storage="_O_MultAudit", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
        public bool? O_MultAudit { get { return _O_MultAudit; } set { if (_O_MultAudit != value) { SendPropertyChanging(); _O_MultAudit = value; SendPropertyChanged("O_MultAudit"); } } }

        /// <summary>
        /// This is a property that hides object.ToString rather than overriding it. Code holding a
        /// DefWorkFlow reads this text, while a call made through object, such as concatenating or
        /// formatting a plain object, still gets the default type name.
        /// </summary>
        public new string ToString { get { return dBSource.ToStrings(O_Code, O_Description); } }

        /// <summary>The states of this definition in O_Index order, loaded once.</summary>
        public List<DefWorkState> DefWorkStateList
        {
            get
            {
                // Loaded once per object, so rows inserted later by other code are not seen in
                // this list. Because the list is ordered by O_Index and NewDefWorkState never sets
                // O_Index (it stays 0), newly created states come first on the next load.
                if (mDefWorkStateList == null)
                    mDefWorkStateList = dBSource.Bind(dBSource.DContext.DefWorkState.Where(s => s.O_DefWorkFlowNo == O_No).OrderBy(s => s.O_Index));
                return mDefWorkStateList;
            }
        }

        /// <summary>A new state of this definition, written at once; null when writing fails.</summary>
        public DefWorkState NewDefWorkState(string code, string description, string role, string replaceRole, string icon, int workingTime, bool union)
        {
            // Only the given values are set here. O_Index, O_mask, O_X, O_Y and the rest keep
            // their type defaults (0, false or null) until they are changed and written again.
            DefWorkState state = new DefWorkState();
            state.dBSource = dBSource;
            // The defWorkFlow setter copies this definition's current O_No into O_DefWorkFlowNo,
            // so the state's key to its definition is whatever O_No holds at this call.
            state.defWorkFlow = this;
            state.O_Code = code;
            state.O_Description = description;
            state.O_Role = role;
            state.O_ReplaceRole = replaceRole;
            state.ICON = icon;
            state.O_WorkingTime = workingTime;
            state.O_Union = union;
            state.StatusNew = true;
            // On failure, Write has already logged the error and taken back the pending insert,
            // and the state is not added to the list.
            if (!state.Write())
                return null;
            // A list first loaded now already holds the new row.
            if (!DefWorkStateList.Contains(state))
                DefWorkStateList.Add(state);
            return state;
        }

        /// <summary>Stores this definition (inserting it when new) and its loaded states and branches.</summary>
        public bool SaveData()
        {
            // ok &= keeps saving the remaining states after a failure. The result is true only
            // when the definition and every loaded state saved; for example, results true, true,
            // false give false.
            bool ok = Write();
            if (mDefWorkStateList != null)
            {
                foreach (DefWorkState state in mDefWorkStateList)
                    ok &= state.SaveData();
            }
            return ok;
        }

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        /// <summary>
        /// Every changed value passes through here, so StatusModify is set whether or not a handler
        /// is attached.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            StatusModify = true;
        }

        public override bool Write()
        {
            // muxConsole is waited on before any context work and released in finally, so it is
            // freed on every return path below, including the early return when writing is
            // switched off.
            dBSource.muxConsole.WaitOne();
            try
            {
                // With writing to the database switched off, nothing is queued and the caller gets
                // false.
                if (!dBSource.IsWriteToDataBase)
                    return false;
                // This is the insert path. When neither WriteDataBase nor ModifyDataBase is true,
                // nothing is submitted and the method still returns true.
                if (WriteDataBase)
                {
                    dBSource.DContext.DefWorkFlow.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    // An insert is audited as DefWorkFlowModify, since enActionType has no create
                    // member for definitions. The call follows the submit, so O_No already holds
                    // the new identity.
                    dBSource.NewAudit(enActionType.DefWorkFlowModify, O_No);
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    // Modify neither waits on muxConsole nor checks IsWriteToDataBase itself;
                    // reached from here, it runs inside the lock and the check above.
                    return Modify();
                }
            }
            catch (Exception ex)
            {
                // A failed insert stays pending in the shared DataContext. DeleteOnSubmit on a
                // pending insert takes it back out, so a later submit does not try it again.
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.DefWorkFlow.DeleteOnSubmit(this);
                // IsDebug selects the full exception text with its stack trace instead of the
                // message alone.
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

        public override bool Modify()
        {
            try
            {
                if (ModifyDataBase)
                {
                    // RefreshMode.KeepChanges is the System.Data.Linq mode that keeps the values
                    // changed here over those read back from the database when a conflict is
                    // resolved.
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.DefWorkFlowModify, O_No);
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
