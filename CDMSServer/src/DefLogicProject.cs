/*
 * Maps one row of the dbo.CDMS_DefLogicProject table as a LINQ to SQL entity and turns its stored
 * expressions into new folder trees. The column setters raise change events and set StatusModify.
 * Write, Modify and Delete push that state to the database under the shared console mutex and add
 * an audit entry. CreateLogicProject evaluates the code and description expressions against a
 * source folder or its documents. Depending on the logic type it builds a shared chain, a chain
 * under a matched parent, one desktop chain per user or one saved search per user, and then links
 * the documents or the source folder at the leaf. Every public overload funnels into the
 * three-argument CreateLogicProject, and the two Create lists are refilled on each call.
 */
namespace MELNOVO.CDMS.Server
{
    using MELNOVO.CDMS.Common;
    using MELNOVO.ExtensionMethod;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Common;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;

    /// <summary>
    /// Persisted through LINQ to SQL and also serialized by hand through GetObjectData and the
    /// matching constructor, which must use the same keys.
    /// </summary>
    [Serializable, Table(Name="dbo.CDMS_DefLogicProject")]
    public class DefLogicProject : Table, INotifyPropertyChanging, INotifyPropertyChanged, ISerializable
    {
        /// <summary>
        /// Identity key assigned by the database; it stays 0 until Write inserts the row and
        /// AutoSync copies the generated value back.
        /// </summary>
        private int _O_No;
        private enLogicType _O_logicType;
        private string _O_Code;
        private string _O_Description;
        private string _O_NodeCodeExpression;
        private string _O_NodeDescExpression;
        /// <summary>
        /// For the global and project types this holds a template keyword. For the user search type
        /// it holds the expression that yields the search text.
        /// </summary>
        private string _O_ParentKeyWord;
        private enObjectType _O_ObjectType;
        /// <summary>
        /// Checked by dBSource.CanRunActive before any folder is built; a false result makes
        /// CreateLogicProject return null.
        /// </summary>
        private string _O_Condition;
        /// <summary>
        /// Group keyword, used only when the desktop and search types receive no user list or an
        /// empty one.
        /// </summary>
        private string _O_Role;
        /// <summary>
        /// One shared instance is sent with every PropertyChanging event, so subscribers get an
        /// empty property name rather than the name of the column about to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        /// <summary>
        /// Writes every column under its property name, and the deserializing constructor reads the
        /// same keys back, so a key renamed here must be renamed there too. The two Create lists
        /// are not written.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // O_No is written as is; before the first insert it is still 0.
            info.AddValue("O_No", this.O_No);
            info.AddValue("O_logicType", this.O_logicType);
            info.AddValue("O_Code", this.O_Code);
            info.AddValue("O_Description", this.O_Description);
            info.AddValue("O_NodeCodeExpression", this.O_NodeCodeExpression);
            info.AddValue("O_NodeDescExpression", this.O_NodeDescExpression);
            info.AddValue("O_ParentKeyWord", this.O_ParentKeyWord);
            info.AddValue("O_ObjectType", this.O_ObjectType);
            info.AddValue("O_Condition", this.O_Condition);
            info.AddValue("O_Role", this.O_Role);
        }

        /// <summary>
        /// Documents linked by the last call for the user desktop type. The list is cleared at the
        /// start of every CreateLogicProject call and no other type fills it.
        /// </summary>
        public List<Doc> CreateDocList = new List<Doc>();
        /// <summary>
        /// Source-folder links created per user by the last desktop call that had no documents;
        /// cleared together with CreateDocList.
        /// </summary>
        public List<Project> CreateProjectList = new List<Project>();

        /// <summary>
        /// Reads the keys that GetObjectData wrote. The values pass through the property setters,
        /// so codes come back upper-cased, condition and role are shortened again, and any value
        /// that differs from the field default sets StatusModify.
        /// </summary>
        public DefLogicProject(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            this.O_No = CDMS.InfoGetInt(info, "O_No");
            // The logic type is fetched as a boxed enum and cast. The object type is read as an
            // integer through CDMS.InfoGetInt.
            this.O_logicType = (enLogicType)info.GetValue("O_logicType", typeof(Enum));
            this.O_Code = info.GetString("O_Code");
            this.O_Description = info.GetString("O_Description");
            this.O_NodeCodeExpression = info.GetString("O_NodeCodeExpression");
            this.O_NodeDescExpression = info.GetString("O_NodeDescExpression");
            this.O_ParentKeyWord = info.GetString("O_ParentKeyWord");
            // Cast from the stored integer, so an integer outside enObjectType still ends up in
            // the field.
            this.O_ObjectType = (enObjectType)CDMS.InfoGetInt(info, "O_ObjectType");
            this.O_Condition = info.GetString("O_Condition");
            this.O_Role = info.GetString("O_Role");

        }

        public DefLogicProject()
        {
        }

        /// <summary>
        /// The key is generated by the database, and AutoSync on insert writes it back; KeyWord
        /// depends on that value.
        /// </summary>
        [Column(Name="o_No", Storage="_O_No", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsDbGenerated=true, IsPrimaryKey=true)]
        public int O_No
        {
            get
            {
                return this._O_No;
            }
            set
            {
                // Each setter compares before it assigns, so writing the current value raises no
                // events and does not set StatusModify.
                if (this._O_No != value)
                {
                    this.SendPropertyChanging();
                    this._O_No = value;
                    this.SendPropertyChanged("O_No");
                }
            }
        }

        /// <summary>
        /// UpdateCheck.Never on this column and the ones after it leaves them out of the optimistic
        /// concurrency check, so an update is matched on the key alone.
        /// </summary>
        [Column(Name="o_logicType", Storage="_O_logicType", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public enLogicType O_logicType
        {
            get
            {
                return this._O_logicType;
            }
            set
            {
                if (this._O_logicType != value)
                {
                    this.SendPropertyChanging();
                    this._O_logicType = value;
                    this.SendPropertyChanged("O_logicType");
                }
            }
        }

        /// <summary>
        /// CanBeNull=false matches the NOT NULL column, so a row needs a code before it is
        /// submitted.
        /// </summary>
        [Column(Name="o_Code", Storage="_O_Code", CanBeNull=false, DbType="NVarChar(100) NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public string O_Code
        {
            get
            {
                return this._O_Code;
            }
            set
            {
                if (this._O_Code != value)
                {
                    this.SendPropertyChanging();
                    // Upper-cased on store, but the comparison above uses the raw value. Setting
                    // "abc" over a stored "ABC" still raises both events and sets StatusModify,
                    // then stores "ABC" again.
                    this._O_Code = value.ToUpper();
                    this.SendPropertyChanged("O_Code");
                }
            }
        }

        [Column(Name="o_Description", Storage="_O_Description", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
        public string O_Description
        {
            get
            {
                return this._O_Description;
            }
            set
            {
                if (this._O_Description != value)
                {
                    this.SendPropertyChanging();
                    this._O_Description = value;
                    this.SendPropertyChanged("O_Description");
                }
            }
        }

        [Column(Name="o_NodeCodeExpression", Storage="_O_NodeCodeExpression", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string O_NodeCodeExpression
        {
            get
            {
                return this._O_NodeCodeExpression;
            }
            set
            {
                if (this._O_NodeCodeExpression != value)
                {
                    this.SendPropertyChanging();
                    this._O_NodeCodeExpression = value;
                    this.SendPropertyChanged("O_NodeCodeExpression");
                }
            }
        }

        [Column(Name="o_NodeDescExpression", Storage="_O_NodeDescExpression", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string O_NodeDescExpression
        {
            get
            {
                return this._O_NodeDescExpression;
            }
            set
            {
                if (this._O_NodeDescExpression != value)
                {
                    this.SendPropertyChanging();
                    this._O_NodeDescExpression = value;
                    this.SendPropertyChanged("O_NodeDescExpression");
                }
            }
        }

        [Column(Name="o_ParentKeyWord", Storage="_O_ParentKeyWord", DbType="NVarChar(2000)", UpdateCheck=UpdateCheck.Never)]
        public string O_ParentKeyWord
        {
            get
            {
                return this._O_ParentKeyWord;
            }
            set
            {
                if (this._O_ParentKeyWord != value)
                {
                    this.SendPropertyChanging();
                    // Upper-cased like O_Code. The project type compares it with template
                    // keywords, and the search type evaluates this upper-cased text to get its
                    // search string.
                    this._O_ParentKeyWord = value.ToUpper();
                    this.SendPropertyChanged("O_ParentKeyWord");
                }
            }
        }

        [Column(Name="o_ObjectType", Storage="_O_ObjectType", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public enObjectType O_ObjectType
        {
            get
            {
                return this._O_ObjectType;
            }
            set
            {
                if (this._O_ObjectType != value)
                {
                    this.SendPropertyChanging();
                    this._O_ObjectType = value;
                    this.SendPropertyChanged("O_ObjectType");
                }
            }
        }

        [Column(Name="o_Condition", Storage="_O_Condition", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string O_Condition
        {
            get
            {
                return this._O_Condition;
            }
            set
            {
                if (this._O_Condition != value)
                {
                    this.SendPropertyChanging();
                    // Passed through CDMS.SubString with 500, matching the NVarChar(500) column
                    // size.
                    this._O_Condition = CDMS.SubString(value, 500);
                    this.SendPropertyChanged("O_Condition");
                }
            }
        }

        [Column(Name="o_Role", Storage="_O_Role", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
        public string O_Role
        {
            get
            {
                return this._O_Role;
            }
            set
            {
                if (this._O_Role != value)
                {
                    this.SendPropertyChanging();
                    // Passed through CDMS.SubString with 100, matching the NVarChar(100) column
                    // size.
                    this._O_Role = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_Role");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Besides notifying listeners, this sets StatusModify on the base Table, so every changed
        /// column marks the entity as modified even when nothing is subscribed.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            this.StatusModify = true;
        }

        /// <summary>
        /// Raised before the field changes, so the LINQ to SQL change tracker can keep the original
        /// values.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Serializes database writes on dBSource.muxConsole. The finally block releases the mutex
        /// on every path, including the early false return.
        /// </summary>
        public override bool Write()
        {
            // WaitOne blocks until no other thread holds the console mutex.
            this.dBSource.muxConsole.WaitOne();
            try
            {
                // When the source is not in write mode, nothing is queued and the method returns
                // false.
                if (!this.dBSource.IsWriteToDataBase)
                {
                    return false;
                }
                // A new entity is inserted, submitted and audited as a create. Otherwise a stored
                // entity goes through Modify. If neither flag is set, the method returns true
                // without touching the database.
                if (this.WriteDataBase)
                {
                    this.dBSource.DContext.DefLogicProject.InsertOnSubmit(this);
                    // DataBaseSubmit sends the insert, and AutoSync then fills O_No from the
                    // identity column.
                    this.dBSource.DataBaseSubmit();
                    // The audit entry is written only after the submit succeeds, so a failed
                    // insert leaves no create entry.
                    this.dBSource.NewAudit(enActionType.DefLogicProjectCreate, this.dBSource.LoginUser.O_userno);
                    this.StatusWriteToDB = true;
                }
                else if (this.ModifyDataBase)
                {
                    return this.Modify();
                }
                return true;
            }
            catch (Exception exception)
            {
                // The failed entity is taken off the insert queue, so a later submit on the same
                // context does not try it again.
                if (this.dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    this.dBSource.DContext.DefLogicProject.DeleteOnSubmit(this);
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + base.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr, new object[] { exception.Message });
                return false;
            }
            finally
            {
                this.dBSource.muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// Deletes the row under the same mutex as Write. The audit text records the code, the
        /// description, both node expressions and the computer name.
        /// </summary>
        public override bool Delete()
        {
            this.dBSource.muxConsole.WaitOne();
            try
            {
                this.dBSource.DContext.DefLogicProject.DeleteOnSubmit(this);
                this.dBSource.DataBaseSubmit();
                // The audit text is built from the in-memory fields after the submit, so it still
                // describes the deleted row.
                this.dBSource.NewAudit(enActionType.DefLogicProjectDelete, this.dBSource.LoginUser.O_userno, this.ToString + " 节点代码: " + this._O_NodeCodeExpression + " 节点描述:" + this._O_NodeDescExpression + " 操作计算机:" + this.dBSource.ComputerName);
                this.StatusDeleteToDB = true;
                return true;
            }
            catch (Exception exception)
            {
                // On failure, InsertOnSubmit is called on the same entity to reverse the delete
                // queued above, and then the error is logged.
                if (this.dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    this.dBSource.DContext.DefLogicProject.InsertOnSubmit(this);
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + base.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, new object[] { exception.Message });
                return false;
            }
            finally
            {
                this.dBSource.muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// Submits pending changes and audits a modify. It takes no mutex itself; when Write calls
        /// it, it runs under the mutex that Write already holds.
        /// </summary>
        public override bool Modify()
        {
            try
            {
                if (this.ModifyDataBase)
                {
                    // RefreshMode.KeepChanges is passed to DataBaseSubmit, so values set on this
                    // entity are kept over conflicting database values.
                    this.dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    this.dBSource.NewAudit(enActionType.DefLogicProjectModify, this.dBSource.LoginUser.O_userno);
                    this.StatusModifyToDB = true;
                }
                // Returns true even when ModifyDataBase is false and nothing was submitted.
                return true;
            }
            catch (Exception exception)
            {
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + base.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsUpDateSQLErr, new object[] { exception.Message });
                return false;
            }
        }

        /// <summary>
        /// Example: with O_No 12 the keyword is DBSourceCode followed by "DLP12". Before the
        /// insert, O_No is still 0.
        /// </summary>
        public string KeyWord
        {
            get
            {
                return (this.dBSource.DBSourceCode + "DLP" + this.O_No);
            }
        }

        /// <summary>
        /// A property, not a method: it returns dBSource.ToStrings of the code and description, and
        /// the delete audit reads it.
        /// </summary>
        public string ToString
        {
            get
            {
                return this.dBSource.ToStrings(this.O_Code, this.O_Description);
            }
        }

        /// <summary>
        /// Node code expressions, divided at ';' by CDMS.DivideStr; each element drives one folder
        /// level in CreateLogicProject. The property is recomputed on every read, so the loops
        /// below divide the string again on each access.
        /// </summary>
        public string[] CodeList
        {
            get
            {
                return CDMS.DivideStr(this._O_NodeCodeExpression, ";");
            }
        }

        /// <summary>
        /// Description expressions, divided the same way; element i describes the folder made from
        /// CodeList element i.
        /// </summary>
        public string[] DescList
        {
            get
            {
                return CDMS.DivideStr(this._O_NodeDescExpression, ";");
            }
        }


        /// <summary>
        /// Central builder behind all the overloads. It clears the two Create lists, checks
        /// O_Condition, drops hidden documents and then switches on O_logicType. Each branch
        /// returns the deepest folder it created or linked. A failed condition, a branch whose
        /// preconditions are not met, or any exception gives null.
        /// </summary>
        public Project CreateLogicProject(Project project, List<Doc> DocList, List<User> userList)
        {
            try
            {
                CreateDocList.Clear();
                CreateProjectList.Clear();
                // The condition is judged against the folder when one is given, otherwise against
                // the first document, otherwise against null.
                if(project != null )
                {
                    if (!this.dBSource.CanRunActive(project, this.O_Condition))
                    {
                        return null;
                    }
                }else if(DocList != null && DocList.Count() > 0)
                {
                    if (!this.dBSource.CanRunActive(DocList[0] , this.O_Condition))
                    {
                        return null;
                    }
                }
                else if(!this.dBSource.CanRunActive(null, this.O_Condition))
                {
                    return null;
                }
                {
                    // dl stays null when no documents are passed. Hidden documents are left out,
                    // and if all of them are hidden dl is empty, so the expressions below are
                    // evaluated against the folder.
                    List<Doc> dl = null;
                    if (DocList != null)
                    {
                        dl = new List<Doc>();
                        foreach (Doc d in DocList)
                        {
                            if (d.O_dmsstatus != enDocStatus.Hide)
                            {
                                dl.Add(d);
                            }
                        }
                    }

                    Project newProject = null;
                    // Every branch evaluates expressions with ExcuteDefnExpression and keeps only
                    // element [0] of the result. When there are visible documents, they take
                    // precedence over the folder as the evaluation source.
                    switch (this._O_logicType)
                    {
                        case enLogicType.GlobalLogic:
                            {
                                // Builds only when the folder has a template whose keyword equals
                                // O_ParentKeyWord, or when O_ParentKeyWord is empty. Otherwise the
                                // switch breaks and null is returned.
                                if (project.TempDefn != null)
                                {
                                    if (project.TempDefn.KeyWord == this.O_ParentKeyWord || this.O_ParentKeyWord == null || this.O_ParentKeyWord.Length == 0)
                                    {
                                        string code;
                                        string desc;

                                        // Starts from a fresh GlobCustom root. Each non-empty code
                                        // below adds a child and moves newProject down to it, so
                                        // the result is a chain with one level per code.
                                        newProject = this.dBSource.NewProject(enProjectType.GlobCustom);
                                        for (int i = 0; i < this.CodeList.Count(); i++)
                                        {
                                            if (dl != null && dl.Count > 0)
                                            {
                                                // Codes come from the first visible document only,
                                                // even when several documents are passed.
                                                code = dl[0].ExcuteDefnExpression(this.CodeList[i])[0];
                                            }
                                            else
                                            {
                                                code = project.ExcuteDefnExpression(this.CodeList[i])[0];
                                            }

                                            // A level with no matching description gets an empty
                                            // string. Example: with codes A;B;C and descriptions
                                            // X;Y, folder C gets the description "".
                                            if (this.DescList.Count() > i)
                                            {
                                                if (dl != null && dl.Count > 0)
                                                {
                                                    desc = dl[0].ExcuteDefnExpression(this.DescList[i])[0];
                                                }
                                                else
                                                {
                                                    desc = project.ExcuteDefnExpression(this.DescList[i])[0];
                                                }
                                            }
                                            else
                                            {
                                                desc = "";
                                            }
                                            // An empty code skips its level without creating a
                                            // folder, so the chain can be shorter than CodeList.
                                            if (string.IsNullOrEmpty(code))
                                                continue;
                                            newProject = newProject.NewProject(code, desc);
                                        }

                                        // Visible documents are linked into the leaf. When there
                                        // are none, the source folder is linked there instead, and
                                        // that link becomes the return value.
                                        if(dl != null && dl.Count() > 0)
                                        {
                                            foreach(Doc d in dl)
                                            {
                                                newProject.NewDoc(d);
                                            }
                                        }
                                        else
                                            newProject = newProject.NewProject(project);
                                        return newProject;
                                    }
                                }
                            }
                            break;
                        case enLogicType.ProjectLogic:
                            {
                                string code;
                                string desc;

                                // Requires at least one code with a non-empty first element;
                                // otherwise the method returns null.
                                if (this.CodeList == null || this.CodeList.Count() == 0 || this.CodeList[0].Length == 0)
                                    return null;
                                newProject = null;

                                // Finds the anchor. First it looks for the nearest folder,
                                // starting with the source folder itself, whose template keyword
                                // matches O_ParentKeyWord. If none matches, O_ParentKeyWord is
                                // evaluated as an expression and dBSource.GetMinProject looks up
                                // the result from the folder.
                                if(!string.IsNullOrEmpty(this._O_ParentKeyWord))
                                {
                                    newProject = project;
                                    while (newProject != null)
                                    {
                                        if (newProject.TempDefn != null && newProject.TempDefn.KeyWord == this.O_ParentKeyWord.ToUpper())
                                            break;
                                        newProject = newProject.ParentProject;
                                    }
                                    if (newProject == null)
                                    {
                                        // The keyword is evaluated against the source folder, not
                                        // the documents, even when documents were passed.
                                        code = project.ExcuteDefnExpression(this._O_ParentKeyWord)[0];
                                        if (!string.IsNullOrEmpty(code))
                                        {
                                            newProject = this.dBSource.GetMinProject(project, code);
                                        }
                                    }
                                }
                                // With no keyword or no match, the chain hangs directly under the
                                // source folder.
                                if(newProject == null)
                                    newProject = project;
                                for (int i = 0; i < this.CodeList.Count(); i++)
                                {
                                    if (dl != null && dl.Count > 0)
                                    {
                                        code = dl[0].ExcuteDefnExpression(this.CodeList[i])[0];
                                    }
                                    else
                                    {
                                        code = project.ExcuteDefnExpression(this.CodeList[i])[0];
                                    }

                                    if (this.DescList.Count() > i)
                                    {
                                        if (dl != null && dl.Count > 0)
                                        {
                                            desc = dl[0].ExcuteDefnExpression(this.DescList[i])[0];
                                        }
                                        else
                                        {
                                            desc = project.ExcuteDefnExpression(this.DescList[i])[0];
                                        }
                                    }
                                    else
                                    {
                                        desc = "";
                                    }

                                    // Only the last level is made unique among the children of the
                                    // folder it will be created under: the first free name among
                                    // code, code1, code2 and so on is taken. Example: if children
                                    // ABC and ABC1 exist, k tries 0 and 1 and the folder becomes
                                    // ABC2.
                                    if (i == this.CodeList.Count() - 1)
                                    {
                                        int k = 0;
                                        bool nameFree = false;
                                        while (true)
                                        {
                                            nameFree = true;
                                            foreach (Project pl in newProject.ChildProjectList)
                                            {
                                                if (pl.Code == code + (k == 0 ? "" : k.ToString()))
                                                {
                                                    nameFree = false;
                                                    break;
                                                }
                                            }
                                            if (nameFree)
                                            {
                                                code += (k == 0 ? "" : k.ToString());
                                                break;
                                            }
                                            k++;
                                        }
                                    }
                                    // Empty codes are skipped after the suffix search, so an empty
                                    // last code adds no folder.
                                    if (string.IsNullOrEmpty(code))
                                        continue;
                                    newProject = newProject.NewProject(code, desc);
                                }
                                // No documents or folders are linked in this branch. The result is
                                // the deepest new folder, or the anchor if every code was empty.
                                return newProject;
                            }
                        case enLogicType.UserDesktop:
                            {
                                string code;
                                string desc;

                                // Without a user list, O_Role names a group that is resolved
                                // against the first visible document or the folder, and all of its
                                // users are taken. An unknown group leaves the list null, so the
                                // branch returns null.
                                if (userList == null || userList.Count == 0)
                                {
                                    if (this.O_Role != null && this.O_Role.Length > 0)
                                    {
                                        Group g = null;
                                        if (dl != null && dl.Count() > 0)
                                        {
                                            g = this.dBSource.GetGroupByKeyWord(this.O_Role, dl[0]);
                                        }
                                        else
                                        {
                                            g = this.dBSource.GetGroupByKeyWord(this.O_Role, project);
                                        }
                                        if (g != null && g.AllUserList != null)
                                        {
                                            userList = g.AllUserList;
                                        }
                                        else
                                        {
                                            userList = null;
                                        }
                                    }
                                }
                                if (userList != null && userList.Count > 0)
                                {
                                    // Each user gets a separate UserCustom root and chain, and
                                    // newProject ends up holding the last user's result.
                                    foreach (User user in userList)
                                    {
                                        // The root is created without a user; the user is passed
                                        // from the first level down.
                                        newProject = this.dBSource.NewProject(enProjectType.UserCustom);
                                        for (int i = 0; i < this.CodeList.Count(); i++)
                                        {
                                            if (dl != null && dl.Count > 0)
                                            {
                                                code = dl[0].ExcuteDefnExpression(this.CodeList[i])[0];
                                            }
                                            else
                                            {
                                                code = project.ExcuteDefnExpression(this.CodeList[i])[0];
                                            }
                                            // A leading marker on the evaluated code is stripped
                                            // and recorded: '@' gives 2, '*' gives 1, '!' gives 3
                                            // and no marker gives 0. Example: "*Inbox" creates
                                            // folder Inbox with O_iuser1 set to 1.
                                            int marker = 0;
                                            if (code.StartsWith("@"))
                                            {
                                                code = code.Substring(1);
                                                marker = 2;
                                            }
                                            else if (code.StartsWith("*"))
                                            {
                                                code = code.Substring(1);
                                                marker = 1;
                                            }
                                            else if (code.StartsWith("!"))
                                            {
                                                code = code.Substring(1);
                                                marker = 3;
                                            }
                                            if (this.DescList.Count() > i)
                                            {
                                                if (dl != null && dl.Count > 0)
                                                {
                                                    desc = dl[0].ExcuteDefnExpression(this.DescList[i])[0];
                                                }
                                                else
                                                {
                                                    desc = project.ExcuteDefnExpression(this.DescList[i])[0];
                                                }
                                            }
                                            else
                                            {
                                                desc = "";
                                            }
                                            if (string.IsNullOrEmpty(code))
                                                continue;
                                            // Each level is created for the user, and its marker
                                            // value is saved at once through Modify.
                                            newProject = newProject.NewProject(code, desc, user);
                                            newProject.O_iuser1 = marker;
                                            newProject.Modify();


                                        }

                                        // Visible documents are linked per user and collected in
                                        // CreateDocList. Without documents, the source folder is
                                        // linked per user and collected in CreateProjectList.
                                        if (dl != null && dl.Count() > 0)
                                        {
                                            foreach (Doc d in dl)
                                            {
                                                // NewDoc may return null; only non-null results are
                                                // collected.
                                                Doc nd = newProject.NewDoc(d, user);
                                                if (nd != null)
                                                {
                                                    this.CreateDocList.Add(nd);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // newProject is replaced by the link result, so this
                                            // path returns the link rather than the leaf.
                                            newProject = newProject.NewProject(project, user);
                                            if (newProject != null)
                                            {
                                                this.CreateProjectList.Add(newProject);
                                            }
                                        }
                                    }
                                    // Returns only the last user's result; callers that need every
                                    // user's result read the two Create lists.
                                    return newProject;
                                }

                            }
                            break;
                        case enLogicType.UserSearch:
                            {
                                string code;
                                string desc;


                                // Users are resolved from O_Role the same way as in the desktop
                                // branch.
                                if (userList == null || userList.Count == 0)
                                {
                                    if (this.O_Role != null && this.O_Role.Length > 0)
                                    {
                                        Group g = null;
                                        if (dl != null && dl.Count() > 0)
                                        {
                                            g = this.dBSource.GetGroupByKeyWord(this.O_Role, dl[0]);
                                        }
                                        else
                                        {
                                            g = this.dBSource.GetGroupByKeyWord(this.O_Role, project);
                                        }
                                        if (g != null && g.AllUserList != null)
                                        {
                                            userList = g.AllUserList;
                                        }
                                        else
                                        {
                                            userList = null;
                                        }
                                    }
                                }
                                // With no users at all, a single null entry is added, so one
                                // search is built without an owner. A caller's empty list gains
                                // that entry too.
                                if (userList == null)
                                {
                                    userList = new List<User>();
                                }
                                if (userList.Count == 0)
                                {
                                    userList.Add(null);
                                }

                                foreach (User user in userList)
                                {
                                    // Each user gets a UserSearch root and a chain built the same
                                    // way as in the other branches.
                                    newProject = this.dBSource.NewProject(enProjectType.UserSearch);
                                    for (int i = 0; i < this.CodeList.Count(); i++)
                                    {
                                        if (dl != null && dl.Count > 0)
                                        {
                                            code = dl[0].ExcuteDefnExpression(this.CodeList[i])[0];
                                        }
                                        else
                                        {
                                            code = project.ExcuteDefnExpression(this.CodeList[i])[0];
                                        }

                                        if (this.DescList.Count() > i)
                                        {
                                            if (dl != null && dl.Count > 0)
                                            {
                                                desc = dl[0].ExcuteDefnExpression(this.DescList[i])[0];
                                            }
                                            else
                                            {
                                                desc = project.ExcuteDefnExpression(this.DescList[i])[0];
                                            }
                                        }
                                        else
                                        {
                                            desc = "";
                                        }
                                        if (string.IsNullOrEmpty(code))
                                            continue;
                                        newProject = newProject.NewProject(code, desc, user);
                                    }

                                    // O_ParentKeyWord holds an expression that yields the search
                                    // text. It is evaluated like the codes, against the first
                                    // document or else the folder.
                                    string sql = this.O_ParentKeyWord;
                                    if (dl != null && dl.Count > 0)
                                    {
                                        sql = dl[0].ExcuteDefnExpression(sql)[0];
                                    }
                                    else
                                    {
                                        sql = project.ExcuteDefnExpression(sql)[0];
                                    }
                                    // The first ten characters of the evaluated text are dropped,
                                    // and if nothing remains no attachment is added. Example: a
                                    // result exactly ten characters long attaches nothing.
                                    sql = sql.Length > 10 ? sql.Substring(10) : "";
                                    if (!string.IsNullOrEmpty(sql))
                                    {
                                        // The remaining text is stored on the search leaf as an
                                        // AttachSQL attachment.
                                        newProject.AddAttach(enAttachFileType.AttachSQL, sql, "", 0, 0);
                                    }
                                }
                                // Returns the last user's search leaf.
                                return newProject;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception inside the builder ends here. The message is logged and the
                // method falls through to return null.
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, "创建逻辑目录", ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Folder only: the condition is checked against the folder, no documents are linked and no
        /// user list is passed.
        /// </summary>
        public Project CreateLogicProject(Project project)
        {
            return (this.CreateLogicProject(project, null, null));
        }

        /// <summary>
        /// Wraps one document, whose Project becomes the source folder, so doc must not be null.
        /// </summary>
        public Project CreateLogicProject(Doc doc)
        {
            return (this.CreateLogicProject(doc.Project, new List<Doc> { doc }, null));
        }

        /// <summary>
        /// docList[0] is read here, before the builder's try block, so an empty or null list throws
        /// to the caller instead of returning null.
        /// </summary>
        public Project CreateLogicProject(List<Doc> docList)
        {
            return (this.CreateLogicProject(docList[0].Project, docList, null));
        }

        /// <summary>
        /// Passes an explicit user list; when it has entries, it replaces the O_Role lookup.
        /// </summary>
        public Project CreateLogicProject(Project project, List<User> userList)
        {
            return (this.CreateLogicProject(project, null, userList));
        }

        /// <summary>
        /// Same as the single-document overload, with an explicit user list.
        /// </summary>
        public Project CreateLogicProject(Doc doc, List<User> userList)
        {
            return (this.CreateLogicProject(doc.Project, new List<Doc> { doc }, userList));
        }

        /// <summary>
        /// Same precondition as the list overload: docList needs at least one element.
        /// </summary>
        public Project CreateLogicProject(List<Doc> docList, List<User> userList)
        {
            return (this.CreateLogicProject(docList[0].Project, docList, userList));
        }



    }

}
