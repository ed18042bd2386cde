/*
 * Maps one row of dbo.CDMS_User: a login user with code (O_username), description, flags and
 * password. Columns and Write/Delete/Modify follow Storage.cs. Group membership comes from
 * CDMS_Groupm rows of member type User; a user is an administrator when one of its groups is of
 * type admin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.IO;
using System.Linq;
using System.Reflection;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// Unlike Task, this class has no ISerializable implementation and relies on [Serializable]
    /// field serialization.
    /// </summary>
    [Serializable]
    [Table(Name="dbo.CDMS_User")]
    public class User : Table, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        private int _O_userno;
        private string _O_username;
        private string _O_userdesc;
        private MELNOVO.CDMS.Common.enUserFlage _O_flags;
        private enUserType _O_usertype;
        private string _O_domain;
        private string _O_password;
        private string _O_email;

        /// <summary>
        /// The identity number is copied back by AutoSync after the insert. O_No-style numbers like
        /// this one feed the create audit, KeyWord, GroupList and both message lists.
        /// </summary>
        [Column(Name="o_userno", Storage="_O_userno", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int O_userno { get { return _O_userno; } set { if (_O_userno != value) { SendPropertyChanging(); _O_userno = value; SendPropertyChanged("O_userno"); } } }

        /// <summary>
        /// The column cannot be null in the database. Code still maps an in-memory null to an empty
        /// string.
        /// </summary>
        [Column(Name="o_username", Storage="_O_username", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
        public string O_username { get { return _O_username; } set { if (_O_username != value) { SendPropertyChanging(); _O_username = value; SendPropertyChanged("O_username"); } } }

        [Column(Name="o_userdesc", Storage="_O_userdesc", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
        public string O_userdesc { get { return _O_userdesc; } set { if (_O_userdesc != value) { SendPropertyChanging(); _O_userdesc = value; SendPropertyChanged("O_userdesc"); } } }

        [Column(Name="o_flags", Storage="_O_flags", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public MELNOVO.CDMS.Common.enUserFlage O_flags { get { return _O_flags; } set { if (_O_flags != value) { SendPropertyChanging(); _O_flags = value; SendPropertyChanged("O_flags"); } } }

        [Column(Name="o_usertype", Storage="_O_usertype", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public enUserType O_usertype { get { return _O_usertype; } set { if (_O_usertype != value) { SendPropertyChanging(); _O_usertype = value; SendPropertyChanged("O_usertype"); } } }

        [Column(Name="o_domain", Storage="_O_domain", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
        public string O_domain { get { return _O_domain; } set { if (_O_domain != value) { SendPropertyChanging(); _O_domain = value; SendPropertyChanged("O_domain"); } } }

        [Column(Name="o_password", Storage="_O_password", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
        public string O_password { get { return _O_password; } set { if (_O_password != value) { SendPropertyChanging(); _O_password = value; SendPropertyChanged("O_password"); } } }

        [Column(Name="o_email", Storage="_O_email", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
        public string O_email { get { return _O_email; } set { if (_O_email != value) { SendPropertyChanging(); _O_email = value; SendPropertyChanged("O_email"); } } }

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        /// <summary>
        /// Sets StatusModify after every real change, which lets a later Write route a loaded user
        /// to Modify.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            StatusModify = true;
        }

        /// <summary>
        /// Same flow as the other entities: give up with false when writing is off, insert and
        /// audit when new, delegate to Modify when changed. Otherwise return true with no database
        /// work.
        /// </summary>
        public override bool Write()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!dBSource.IsWriteToDataBase)
                    return false;
                if (WriteDataBase)
                {
                    dBSource.DContext.User.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    // The audit uses O_userno, which holds the identity only after the submit has
                    // run.
                    dBSource.NewAudit(enActionType.UserCreate, O_userno);
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    return Modify();
                }
            }
            catch (Exception ex)
            {
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.User.DeleteOnSubmit(this);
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

        /// <summary>
        /// Always queues and submits the delete, with no IsWriteToDataBase check and no look at the
        /// status flags.
        /// </summary>
        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.User.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                // ToString is used here as a property, without parentheses. It is the code and
                // description formatted by dBSource.ToStrings, followed by the computer name.
                dBSource.NewAudit(enActionType.UserDelete, O_userno, this.ToString + " 操作计算机:" + dBSource.ComputerName);
            }
            catch (Exception ex)
            {
                // On failure the entity is re-queued as an insert so the pending delete does not
                // linger in the shared context.
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.User.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
            return true;
        }

        /// <summary>
        /// Called from Write while muxConsole is held. It submits only a changed, stored user and
        /// returns true when there is nothing to submit.
        /// </summary>
        public override bool Modify()
        {
            try
            {
                if (ModifyDataBase)
                {
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.UserModify, O_userno);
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

        public int ID { get { return O_userno; } }
        /// <summary>Source code, the letter U and the user number, e.g. A1U3.</summary>
        public string KeyWord { get { return dBSource.DBSourceCode + "U" + O_userno; } }
        /// <summary>
        /// The new property hides object.ToString with a string property of the same name. Code and
        /// Description are never null, so ToStrings always receives two strings.
        /// </summary>
        public new string ToString { get { return dBSource.ToStrings(Code, Description); } }
        /// <summary>
        /// A null username becomes an empty string, so KeyWord-style concatenation and WorkingPath
        /// never see null.
        /// </summary>
        public string Code { get { return O_username != null ? O_username : ""; } }
        public string Description { get { return O_userdesc != null ? O_userdesc : ""; } }

        /// <summary>
        /// Null means not loaded yet. Once filled, the list is kept for the life of the object and
        /// is not re-queried.
        /// </summary>
        private List<Group> mGroupList = null;
        /// <summary>The groups that list this user as a member (cached; Group.AddUser adds to it).</summary>
        public List<Group> GroupList
        {
            get
            {
                // A cross join of Group and Groupm, filtered to membership rows of member type
                // User whose member number is this user's number. Each match yields its group, and
                // the query result is passed through dBSource.Bind.
                if (mGroupList == null)
                    mGroupList = dBSource.Bind(dBSource.DContext.Group.SelectMany(g => dBSource.DContext.Groupm, (g, gm) => new { g, gm })
                        .Where(h => h.gm.O_groupno == h.g.O_groupno && h.gm.O_memtype == enUserGroupMeberType.User && h.gm.O_memberno == O_userno)
                        .Select(h => h.g));
                return mGroupList;
            }
        }

        /// <summary>
        /// Reading IsAdmin loads GroupList on first use. A user in one normal group and one admin
        /// group gives true; a user in no group gives false.
        /// </summary>
        public bool IsAdmin { get { return GroupList.Exists(g => g.O_grouptype == enGroupType.admin); } }

        /// <summary>Message receipts of this user not yet read, as the database holds them on each read.</summary>
        public List<MsgUser> NoReadMessageList
        {
            // Not cached: each read runs a new query, so a receipt marked read disappears from
            // this list on the next access.
            get { return dBSource.Bind(dBSource.DContext.MsgUser.Where(m => m.UserID == O_userno && m.ReadDate == null)); }
        }

        /// <summary>
        /// The complement of NoReadMessageList: receipts with a ReadDate set. This list is
        /// re-queried on each read as well.
        /// </summary>
        public List<MsgUser> ReadedMessageList
        {
            get { return dBSource.Bind(dBSource.DContext.MsgUser.Where(m => m.UserID == O_userno && m.ReadDate != null)); }
        }

        /// <summary>Local folder for this user's working copies, ending in a separator.</summary>
        public string WorkingPath
        {
            // Only builds the path; the folder is not created. With a temp path of C:\Temp\ and
            // Code "abc", the result is C:\Temp\CDMS\abc\. An empty Code is skipped by
            // Path.Combine, giving C:\Temp\CDMS\.
            get { return Path.Combine(Path.GetTempPath(), "CDMS", Code) + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// Lives only in this object and is never read from or written to the database.
        /// </summary>
        private Hashtable mUserCFGList = new Hashtable();
        /// <summary>User settings by enUserConfig name; kept for the session only.</summary>
        public Hashtable UserCFGList { get { return mUserCFGList; } }

        /// <summary>
        /// Each call stores a fresh UserCfg under the enum member's name. The Hashtable indexer
        /// replaces any earlier entry for that name instead of throwing on a duplicate.
        /// </summary>
        public void SetUserConfig(enUserConfig config, string value)
        {
            UserCfg cfg = new UserCfg();
            cfg.SValue1 = value;
            mUserCFGList[config.ToString()] = cfg;
        }
    }

    /// <summary>One user setting.</summary>
    [Serializable]
    public class UserCfg
    {
        /// <summary>
        /// The only value a setting carries; SetUserConfig fills it with the string it is given.
        /// </summary>
        public string SValue1 { get; set; }
    }
}
