/*
 * Maps one row of the dbo.CDMS_TempDefn table to a LINQ to SQL entity that also serializes itself,
 * tracks its own changes and moves through the template tree built from ParentDefnID links. Every
 * column setter goes through SendPropertyChanging and SendPropertyChanged, which flag the record
 * as modified for Write and Modify. Write, Delete and every lazy loader take dBSource.muxConsole
 * around the shared DContext. Loaded children are split by HLevel into child templates (below 100)
 * and attribute templates (100 and up) and cached in fields that lookups and the root walk
 * reuse; deletion reads the stored children again. Project user groups live in four parallel
 * '|'-joined columns that ProjectGroupList parses and GroupListToStr writes back.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Linq;
using System.ComponentModel;
using System.Text;
using System.Reflection;
using System.Runtime.Serialization;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// The Table and Column attributes tell LINQ to SQL how to read and write this entity, and
    /// ISerializable replaces default serialization with the explicit key list in GetObjectData.
    /// Most members dereference dBSource, so every record this class loads or creates gets it
    /// assigned before it is handed out.
    /// </summary>
    [Serializable]
    [Table(Name = "dbo.CDMS_TempDefn")]
    public class TempDefn : DefActive, INotifyPropertyChanging, INotifyPropertyChanged, ISerializable
    {
        #region

        #region
        /// <summary>
        /// Writes each mapped column under its property name, and the deserialization constructor
        /// reads the same keys back, so a column added to one must be added to the other under the
        /// identical key. Values come through the getters, so Attr_Width is stored as the fixed
        /// width for typed Data_Type values: a Float template whose _Attr_Width is 20 is written as
        /// 8. SSTabName, dBSource and the cached lists are not written.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null info is rejected at once rather than failing on the first AddValue call.
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }
            // Both IDs travel with the record, so a deserialized copy still names the same
            // database row and the same parent row.
            info.AddValue("ParentDefnID", this.ParentDefnID);
            info.AddValue("DefnID", this.DefnID);
            info.AddValue("HLevel", this.HLevel);
            info.AddValue("KeyWord", this.KeyWord);
            info.AddValue("Code", this.Code);
            info.AddValue("CreaterRole", this.CreaterRole);
            info.AddValue("EditRole", this.EditRole);
            info.AddValue("ShowRole", this.ShowRole);
            info.AddValue("Attr_Name", this.Attr_Name);
            info.AddValue("Attr_Class", this.Attr_Class);
            // Enum properties are added as their enum values, which is why the constructor reads
            // them back with GetValue and the enum type instead of GetString.
            info.AddValue("Attr_type", this.Attr_type);
            info.AddValue("Data_Type", this.Data_Type);
            info.AddValue("Attr_Width", this.Attr_Width);
            info.AddValue("Description", this.Description);
            info.AddValue("Box_order", this.Box_order);
            info.AddValue("DefaultCode", this.DefaultCode);
            info.AddValue("DefaultDescription", this.DefaultDescription);
            info.AddValue("Cond_Code_Expression", this.Cond_Code_Expression);
            info.AddValue("Cond_Desc_Expression", this.Cond_Desc_Expression);
            info.AddValue("Dec_places", this.Dec_places);
            info.AddValue("Code_Expression", this.Code_Expression);
            info.AddValue("Desc_Expression", this.Desc_Expression);
            info.AddValue("RefCode_Expression", this.RefCode_Expression);
            info.AddValue("RefDesc_Expression", this.RefDesc_Expression);
            info.AddValue("ProjectManageType",this.ProjectManageType );
            info.AddValue("FileName", this.FileName);
            info.AddValue("SeedName", this.SeedName);
            info.AddValue("TableName", this.TableName);
            info.AddValue("FieldNameCODE", this.FieldNameCODE);
            info.AddValue("FieldNameDESC", this.FieldNameDESC);
            info.AddValue("WinNTFiledName", this.WinNTFiledName);
            info.AddValue("IsUserList", this.IsUserList);
            info.AddValue("Override_Allowed", this.Override_Allowed);
            info.AddValue("MultiValue", this.MultiValue);
            info.AddValue("Storage", this.Storage);
            info.AddValue("TempUserName", this.TempUserName);
            info.AddValue("InheritKeyWord", this.InheritKeyWord);
            info.AddValue("OrderIndex", this.OrderIndex);
            info.AddValue("App_Flags", this.App_Flags);
            info.AddValue("Security", this.Security);
            info.AddValue("ICON", this.ICON);
            info.AddValue("Comment", this.Comment);
            info.AddValue("UserListCode", this.UserListCode);
            info.AddValue("UserListDesc", this.UserListDesc);
            info.AddValue("RoleList", this.RoleList);
            info.AddValue("UserListAccess", this.UserListAccess);
            info.AddValue("EditCode_Expression", this.EditCode_Expression);
            info.AddValue("EditDesc_Expression", this.EditDesc_Expression);
            info.AddValue("UpDate_Expression", this.UpDate_Expression);
            info.AddValue("UpDateCond_Expression", this.UpDateCond_Expression);
            info.AddValue("DeleteCond_Expression",this.DeleteCond_Expression);
            info.AddValue("NewCond_Expression", this.NewCond_Expression);
            info.AddValue("User1", this.User1);
            info.AddValue("User2", this.User2);
            info.AddValue("User3", this.User3);
            info.AddValue("User4", this.User4);
            info.AddValue("User5", this.User5);
        }

        /// <summary>
        /// Rebuilds a template from the stream written by GetObjectData. Every value goes through
        /// its public setter, so the CDMS.SubString limits and upper-casing apply again, and each
        /// value that differs from the field default raises the change events and sets
        /// StatusModify. A freshly deserialized template therefore reports itself modified.
        /// dBSource is not assigned here.
        /// </summary>
        public TempDefn(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }
            // Integer keys are read through CDMS.InfoGetInt, while strings and booleans use the
            // plain SerializationInfo readers.
            this.ParentDefnID = CDMS.InfoGetInt(info, "ParentDefnID");
            this.DefnID = CDMS.InfoGetInt(info, "DefnID");
            this.HLevel = CDMS.InfoGetInt(info, "HLevel");
            this.KeyWord = info.GetString("KeyWord");
            this.Code = info.GetString("Code");
            this.CreaterRole = info.GetString("CreaterRole");
            this.EditRole = info.GetString("EditRole");
            this.ShowRole = info.GetString("ShowRole");
            this.Attr_Name = info.GetString("Attr_Name");
            this.Attr_Class = info.GetString("Attr_Class");
            // GetObjectData stored the enum itself, so it is read back with its type and cast, not
            // parsed from text.
            this.Attr_type = (enAttrType)info.GetValue("Attr_type",typeof( enAttrType ));
            this.Data_Type = (enDateType)info.GetValue("Data_Type", typeof(enDateType));
            // Data_Type is already set on the previous line, and for typed values the Attr_Width
            // getter keeps overriding whatever field value is restored here.
            this.Attr_Width = CDMS.InfoGetInt(info, "Attr_Width");
            this.Description = info.GetString("Description");
            this.Box_order = CDMS.InfoGetInt(info, "Box_order");
            this.DefaultCode = info.GetString("DefaultCode");
            this.DefaultDescription = info.GetString("DefaultDescription");
            this.Cond_Code_Expression = info.GetString("Cond_Code_Expression");
            this.Cond_Desc_Expression = info.GetString("Cond_Desc_Expression");
            this.Dec_places = CDMS.InfoGetInt(info, "Dec_places");
            this.Code_Expression = info.GetString("Code_Expression");
            this.Desc_Expression = info.GetString("Desc_Expression");
            this.RefCode_Expression = info.GetString("RefCode_Expression");
            this.RefDesc_Expression = info.GetString("RefDesc_Expression");
            this.ProjectManageType = (enProjectManageType)info.GetValue("ProjectManageType",typeof(enProjectManageType));
            this.FileName = info.GetString("FileName");
            this.SeedName = info.GetString("SeedName");
            this.TableName = info.GetString("TableName");
            this.FieldNameCODE = info.GetString("FieldNameCODE");
            this.FieldNameDESC = info.GetString("FieldNameDESC");
            this.WinNTFiledName = info.GetString("WinNTFiledName");
            this.IsUserList = info.GetBoolean("IsUserList");
            this.Override_Allowed = info.GetBoolean("Override_Allowed");
            this.MultiValue = info.GetBoolean("MultiValue");
            this.Storage = info.GetString("Storage");
            this.TempUserName = info.GetString("TempUserName");
            this.InheritKeyWord = info.GetString("InheritKeyWord");
            this.OrderIndex = info.GetString("OrderIndex");
            this.App_Flags = info.GetString("App_Flags");
            // Security goes through its setter, which turns any negative stored value into 0.
            this.Security = CDMS.InfoGetInt(info, "Security");
            this.ICON = info.GetString("ICON");
            this.Comment = info.GetString("Comment");
            this.UserListCode = info.GetString("UserListCode");
            this.UserListDesc = info.GetString("UserListDesc");
            this.RoleList = info.GetString("RoleList");
            this.UserListAccess = info.GetString("UserListAccess");
            this.EditCode_Expression = info.GetString("EditCode_Expression");
            this.EditDesc_Expression = info.GetString("EditDesc_Expression");
            this.UpDate_Expression = info.GetString("UpDate_Expression");
            this.UpDateCond_Expression =info.GetString("UpDateCond_Expression");
            this.DeleteCond_Expression = info.GetString("DeleteCond_Expression");
            this.NewCond_Expression = info.GetString("NewCond_Expression");
            this.User1 = info.GetString("User1");
            this.User2 = info.GetString("User2");
            this.User3 = info.GetString("User3");
            this.User4 = info.GetString("User4");
            this.User5 = info.GetString("User5");
        }
        #endregion
   
        /// <summary>
        /// One shared argument object with an empty property name serves every PropertyChanging
        /// event, so listeners learn that some property is about to change but not which one.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        /// <summary>
        /// Backing fields for the mapped columns. The Column attributes name them as Storage, so
        /// when LINQ to SQL materializes rows it fills these fields directly and skips the setters'
        /// trimming and change events.
        /// </summary>
        private int _ParentDefnID;
        private int _DefnID;
        private int _HLevel;
        private string _KeyWord;
        private string _Code;
        private string _CreaterRole;
        private string _EditRole;
        private string _ShowRole;
        private string _Attr_Name;
        private string _Attr_Class;
        private enAttrType _Attr_type;
        private enDateType _Data_Type;
        private int _Attr_Width;
        private int _Dec_places;
        private string _Description;
        private int _Box_order;
        private string _DefaultCode;
        private string _DefaultDescription;
        private string _Cond_Code_Expression;
        private string _Cond_Desc_Expression;
        private string _Code_Expression;
        private string _Desc_Expression;
        private string _RefCode_Expression;
        private string _RefDesc_Expression;
        private enProjectManageType _ProjectManageType;
        private string _FileName;
        private string _SeedName;
        private string _TableName;
        private string _FieldNameCODE;
        private string _FieldNameDESC;
        private string _WinNTFiledName;
        private bool _IsUserList;
        private bool _Override_Allowed;
        private bool _MultiValue;
        private string _Storage;
        private int _Security;
        private string _TempUserName;
        private string _InheritKeyWord;
        private string _OrderIndex;
        /// <summary>
        /// SSTabName is persisted as a column, but serialization and Clone both leave it out.
        /// </summary>
        private string _SSTabName;
        private string _App_Flags;
        private string _ICON;
        private string _Comment;
        private string _UserListCode;
        private string _UserListDesc;
        private string _RoleList;
        private string _UserListAccess;
        private string _EditCode_Expression;
        private string _EditDesc_Expression;
        private string _UpDate_Expression;
        private string _UpDateCond_Expression;
        private string _DeleteCond_Expression;
        private string _NewCond_Expression;
        private string _User1;
        private string _User2;
        private string _User3;
        private string _User4;
        private string _User5;
        /// <summary>
        /// Every direct child row, ordered by Box_order and loaded once. ChildTempDefnList and
        /// AttrTempDefnList both read this cache, so one query feeds both views.
        /// </summary>
        private List<TempDefn> mAllChildTempDefnList;
        /// <summary>
        /// Child templates with HLevel under 100, after the ###, @@# and @## substitutions. It
        /// stays null until first read.
        /// </summary>
        private List<TempDefn> mChildTempDefnList;
        /// <summary>
        /// Attribute templates with HLevel 100 or more, null until first read. When it is set from
        /// outside, as the @@# and @## substitutions do, two templates share one list object.
        /// </summary>
        private List<TempDefn> mAttrTempDefnList;
        /// <summary>
        /// Parsed project user groups. The list is built from the four user-list columns on first
        /// access and written back by GroupListToStr.
        /// </summary>
        private List<TempProjectGroup> mProjectGroupList;
        /// <summary>
        /// Parent cache. It can be set through the ParentTempDefn setter before the parent has a
        /// DefnID.
        /// </summary>
        private TempDefn mParentTempDefn;
        /// <summary>
        /// Logic project records matched by code prefix. It stays null after a failed query, so the
        /// next read tries again.
        /// </summary>
        private List<DefLogicProject> mDefLogicProjectList;
        /// <summary>
        /// Root of this template's parent chain, cached after the first walk and never reset.
        /// </summary>
        private TempDefn mProjectTempdefn;
        /// <summary>
        /// This template plus its direct children, cached on first access.
        /// </summary>
        private List<TempDefn> mAllTempDefnList;

        /// <summary>
        /// Leaves every field at its default. LINQ to SQL uses it to materialize rows, and
        /// NewChildTempDefn uses it before assigning dBSource, type and parent.
        /// </summary>
        public TempDefn()
        {
        }

        #region
        /// <summary>
        /// Link to the parent row's DefnID, where 0 means no parent is recorded. ParentTempDefn
        /// then skips the query and returns only an in-memory parent. UpdateCheck.Never, used on
        /// every column except the key, keeps LINQ to SQL from comparing old values when it submits
        /// updates.
        /// </summary>
        [Column(Storage = "_ParentDefnID", DbType = "Int NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public int ParentDefnID
        {
            get
            {
                return this._ParentDefnID;
            }
            set
            {
                // Each setter returns early when the value is unchanged, so reassigning the same
                // value neither raises events nor marks the record modified.
                if ((this._ParentDefnID != value))
                {
                    // PropertyChanging fires before the field changes so LINQ to SQL's change
                    // tracker can keep the original state. PropertyChanged follows after the
                    // assignment.
                    this.SendPropertyChanging();
                    this._ParentDefnID = value;
                    this.SendPropertyChanged("ParentDefnID");
                }
            }
        }

        /// <summary>
        /// Identity primary key generated by the database. AutoSync.OnInsert makes LINQ to SQL copy
        /// the new value back into _DefnID after the insert is submitted, and Write relies on that
        /// when it audits. Saved rows have values above 0, and the child queries skip rows with
        /// DefnID 0 or less.
        /// </summary>
        [Column(Storage = "_DefnID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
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
                    this.SendPropertyChanging();
                    this._DefnID = value;
                    this.SendPropertyChanged("DefnID");
                }
            }
        }

        /// <summary>
        /// Depth in the template tree. NewChildTempDefn gives child templates the parent level plus
        /// one and attribute templates the fixed value 100, and the child loaders split rows at
        /// 100.
        /// </summary>
        [Column(Storage = "_HLevel", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public int HLevel
        {
            get
            {
                return this._HLevel;
            }
            set
            {
                if ((this._HLevel != value))
                {
                    this.SendPropertyChanging();
                    this._HLevel = value;
                    this.SendPropertyChanged("HLevel");
                }
            }
        }

        /// <summary>
        /// Keyword of at most 30 characters, stored upper-cased. GetDefnByKeyWord and
        /// AddChildTempDefn compare it with case-sensitive equality, so callers must pass
        /// upper-case keywords to get a match.
        /// </summary>
        [Column(Storage = "_KeyWord", DbType = "NVarChar(30)", UpdateCheck = UpdateCheck.Never)]
        public string KeyWord
        {
            get
            {
                return this._KeyWord;
            }
            set
            {
                // The check compares the raw incoming value with the stored upper-cased one.
                // Assigning 'abc' over a stored 'ABC' therefore still counts as a change and fires
                // both events.
                if ((this._KeyWord != value))
                {
                    this.SendPropertyChanging();
                    // The value passes through CDMS.SubString with 30, the width of the
                    // NVarChar(30) column, before it is upper-cased.
                    this._KeyWord = CDMS.SubString( value,30).ToUpper();
                    this.SendPropertyChanged("KeyWord");
                }
            }
        }

        /// <summary>
        /// Template code of up to 30 characters, upper-cased like KeyWord. GetTempDefnByCode
        /// compares it ignoring case, and ActiveCode and DefLogicProjectList build logic codes from
        /// it. A leading ###, @@# or @## makes ChildTempDefnList borrow from the template whose
        /// code follows the prefix.
        /// </summary>
        [Column(Storage = "_Code", DbType = "NVarChar(30)", UpdateCheck = UpdateCheck.Never)]
        public string Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                if ((this._Code != value))
                {
                    this.SendPropertyChanging();
                    this._Code = CDMS.SubString(value, 30).ToUpper();
                    this.SendPropertyChanged("Code");
                }
            }
        }

        /// <summary>
        /// Free text of up to 100 characters that keeps its case. The ToString property combines it
        /// with Code for audit text.
        /// </summary>
        [Column(Storage = "_Description", DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never)]
        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                if ((this._Description != value))
                {
                    this.SendPropertyChanging();
                    this._Description = CDMS.SubString( value,100);
                    this.SendPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// The three role columns each hold up to 500 characters and keep their case, unlike
        /// RoleList.
        /// </summary>
        [Column(Storage = "_CreaterRole", DbType = "NVarChar(500)", UpdateCheck = UpdateCheck.Never)]
        public string CreaterRole
        {
            get
            {
                return this._CreaterRole;
            }
            set
            {
                if ((this._CreaterRole != value))
                {
                    this.SendPropertyChanging();
                    this._CreaterRole = CDMS.SubString( value,500);
                    this.SendPropertyChanged("CreaterRole");
                }
            }
        }

        [Column(Storage = "_EditRole", DbType = "NVarChar(500)", UpdateCheck = UpdateCheck.Never)]
        public string EditRole
        {
            get
            {
                return this._EditRole;
            }
            set
            {
                if ((this._EditRole != value))
                {
                    this.SendPropertyChanging();
                    this._EditRole = CDMS.SubString(value,500);
                    this.SendPropertyChanged("EditRole");
                }
            }
        }

        [Column(Storage = "_ShowRole", DbType = "NVarChar(500)", UpdateCheck = UpdateCheck.Never)]
        public string ShowRole
        {
            get
            {
                return this._ShowRole;
            }
            set
            {
                if ((this._ShowRole != value))
                {
                    this.SendPropertyChanging();
                    this._ShowRole = CDMS.SubString(value,500);
                    this.SendPropertyChanged("ShowRole");
                }
            }
        }

        [Column(Storage = "_Attr_Name", DbType = "NVarChar(30)", UpdateCheck = UpdateCheck.Never)]
        public string Attr_Name
        {
            get
            {
                return this._Attr_Name;
            }
            set
            {
                if ((this._Attr_Name != value))
                {
                    this.SendPropertyChanging();
                    this._Attr_Name = CDMS.SubString(value,30);
                    this.SendPropertyChanged("Attr_Name");
                }
            }
        }

        [Column(Storage = "_Attr_Class", DbType = "NVarChar(30)", UpdateCheck = UpdateCheck.Never)]
        public string Attr_Class
        {
            get
            {
                return this._Attr_Class;
            }
            set
            {
                if ((this._Attr_Class != value))
                {
                    this.SendPropertyChanging();
                    this._Attr_Class = CDMS.SubString(value,30);
                    this.SendPropertyChanged("Attr_Class");
                }
            }
        }

        /// <summary>
        /// Template kind, stored as an int. NewChildTempDefn and the ParentTempDefn setter use it
        /// to choose between a child level and attribute level 100.
        /// </summary>
        [Column(Storage = "_Attr_type", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public enAttrType Attr_type
        {
            get
            {
                return this._Attr_type;
            }
            set
            {
                if ((this._Attr_type != value))
                {
                    this.SendPropertyChanging();
                    this._Attr_type = value;
                    this.SendPropertyChanged("Attr_type");
                }
            }
        }

        /// <summary>
        /// Data type, stored as an int. It decides which fixed width the Attr_Width getter returns.
        /// </summary>
        [Column(Storage = "_Data_Type", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public enDateType Data_Type
        {
            get
            {
                return this._Data_Type;
            }
            set
            {
                if ((this._Data_Type != value))
                {
                    this.SendPropertyChanging();
                    this._Data_Type = value;
                    this.SendPropertyChanged("Data_Type");
                }
            }
        }

        /// <summary>
        /// Width column whose getter ignores the stored field for four data types.
        /// </summary>
        [Column(Storage = "_Attr_Width", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public int Attr_Width
        {
            // Fixed widths win for typed values: Bool returns 2, DateTime 10, Float 8 and Interger
            // 6, and any other Data_Type returns _Attr_Width. Clone and GetObjectData read this
            // getter, so a copy of a Float template gets 8 in its field even if the source field
            // held another number.
            get
            {
                if (Data_Type == enDateType.Bool)
                    return 2;
                if (Data_Type == enDateType.DateTime)
                    return 10;
                if (Data_Type == enDateType.Float)
                    return 8;
                if (Data_Type == enDateType.Interger)
                    return 6;
                return this._Attr_Width;
            }
            // The setter always stores the value, even when the current Data_Type makes the getter
            // ignore it. Changing Data_Type to an untyped value later exposes whatever was last
            // set here.
            set
            {
                if ((this._Attr_Width != value))
                {
                    this.SendPropertyChanging();
                    this._Attr_Width = value;
                    this.SendPropertyChanged("Attr_Width");
                }
            }
        }

        [Column(Storage = "_Dec_places", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public int Dec_places
        {
            get
            {
                return this._Dec_places;
            }
            set
            {
                if ((this._Dec_places != value))
                {
                    this.SendPropertyChanging();
                    this._Dec_places = value;
                    this.SendPropertyChanged("Dec_places");
                }
            }
        }

        [Column(Storage = "_Box_order", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public int Box_order
        {
            get
            {
                return this._Box_order;
            }
            set
            {
                if ((this._Box_order != value))
                {
                    this.SendPropertyChanging();
                    this._Box_order = value;
                    this.SendPropertyChanged("Box_order");
                }
            }
        }

        /// <summary>
        /// The default columns and every expression column below are limited to 1000 characters and
        /// keep their case.
        /// </summary>
        [Column(Storage = "_DefaultCode", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string DefaultCode
        {
            get
            {
                return this._DefaultCode;
            }
            set
            {
                if ((this._DefaultCode != value))
                {
                    this.SendPropertyChanging();
                    this._DefaultCode = CDMS.SubString(value,1000);
                    this.SendPropertyChanged("DefaultCode");
                }
            }
        }

        [Column(Storage = "_DefaultDescription", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string DefaultDescription
        {
            get
            {
                return this._DefaultDescription;
            }
            set
            {
                if ((this._DefaultDescription != value))
                {
                    this.SendPropertyChanging();
                    this._DefaultDescription = CDMS.SubString(value,1000);
                    this.SendPropertyChanged("DefaultDescription");
                }
            }
        }

        [Column(Storage = "_Cond_Code_Expression", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string Cond_Code_Expression
        {
            get
            {
                return this._Cond_Code_Expression;
            }
            set
            {
                if ((this._Cond_Code_Expression != value))
                {
                    this.SendPropertyChanging();
                    this._Cond_Code_Expression = CDMS.SubString(value,1000);
                    this.SendPropertyChanged("Cond_Code_Expression");
                }
            }
        }

        [Column(Storage = "_Cond_Desc_Expression", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string Cond_Desc_Expression
        {
            get
            {
                return this._Cond_Desc_Expression;
            }
            set
            {
                if ((this._Cond_Desc_Expression != value))
                {
                    this.SendPropertyChanging();
                    this._Cond_Desc_Expression = CDMS.SubString(value,1000);
                    this.SendPropertyChanged("Cond_Desc_Expression");
                }
            }
        }

        [Column(Storage = "_Code_Expression", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string Code_Expression
        {
            get
            {
                return this._Code_Expression;
            }
            set
            {
                if ((this._Code_Expression != value))
                {
                    this.SendPropertyChanging();
                    this._Code_Expression = CDMS.SubString(value,1000);
                    this.SendPropertyChanged("Code_Expression");
                }
            }
        }

        [Column(Storage = "_Desc_Expression", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string Desc_Expression
        {
            get
            {
                return this._Desc_Expression;
            }
            set
            {
                if ((this._Desc_Expression != value))
                {
                    this.SendPropertyChanging();
                    this._Desc_Expression = CDMS.SubString(value,1000);
                    this.SendPropertyChanged("Desc_Expression");
                }
            }
        }

        [Column(Storage = "_RefCode_Expression", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string RefCode_Expression
        {
            get
            {
                return this._RefCode_Expression;
            }
            set
            {
                if ((this._RefCode_Expression != value))
                {
                    this.SendPropertyChanging();
                    this._RefCode_Expression = CDMS.SubString(value,1000);
                    this.SendPropertyChanged("RefCode_Expression");
                }
            }
        }

        [Column(Storage = "_RefDesc_Expression", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string RefDesc_Expression
        {
            get
            {
                return this._RefDesc_Expression;
            }
            set
            {
                if ((this._RefDesc_Expression != value))
                {
                    this.SendPropertyChanging();
                    this._RefDesc_Expression = CDMS.SubString(value,1000);
                    this.SendPropertyChanged("RefDesc_Expression");
                }
            }
        }

        /// <summary>
        /// Project management mode, stored as an int and serialized as the enum, like Attr_type.
        /// </summary>
        [Column(Storage = "_ProjectManageType", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public enProjectManageType ProjectManageType
        {
            get
            {
                return this._ProjectManageType;
            }
            set
            {
                if ((this._ProjectManageType != value))
                {
                    this.SendPropertyChanging();
                    this._ProjectManageType = value;
                    this.SendPropertyChanged("ProjectManageType");
                }
            }
        }

        /// <summary>
        /// File names are limited to 100 characters. The seed, table, field and storage name
        /// columns that follow are limited to 50.
        /// </summary>
        [Column(Storage = "_FileName", DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never)]
        public string FileName
        {
            get
            {
                return this._FileName;
            }
            set
            {
                if ((this._FileName != value))
                {
                    this.SendPropertyChanging();
                    this._FileName = CDMS.SubString(value,100);
                    this.SendPropertyChanged("FileName");
                }
            }
        }

        [Column(Storage = "_SeedName", DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string SeedName
        {
            get
            {
                return this._SeedName;
            }
            set
            {
                if ((this._SeedName != value))
                {
                    this.SendPropertyChanging();
                    this._SeedName = CDMS.SubString(value,50);
                    this.SendPropertyChanged("SeedName");
                }
            }
        }

        [Column(Storage = "_TableName", DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string TableName
        {
            get
            {
                return this._TableName;
            }
            set
            {
                if ((this._TableName != value))
                {
                    this.SendPropertyChanging();
                    this._TableName = CDMS.SubString(value,50);
                    this.SendPropertyChanged("TableName");
                }
            }
        }

        [Column(Storage = "_FieldNameCODE", DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string FieldNameCODE
        {
            get
            {
                return this._FieldNameCODE;
            }
            set
            {
                if ((this._FieldNameCODE != value))
                {
                    this.SendPropertyChanging();
                    this._FieldNameCODE = CDMS.SubString(value,50);
                    this.SendPropertyChanged("FieldNameCODE");
                }
            }
        }

        [Column(Storage = "_FieldNameDESC", DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string FieldNameDESC
        {
            get
            {
                return this._FieldNameDESC;
            }
            set
            {
                if ((this._FieldNameDESC != value))
                {
                    this.SendPropertyChanging();
                    this._FieldNameDESC = CDMS.SubString(value,50);
                    this.SendPropertyChanged("FieldNameDESC");
                }
            }
        }

        [Column(Storage = "_WinNTFiledName", DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string WinNTFiledName
        {
            get
            {
                return this._WinNTFiledName;
            }
            set
            {
                if ((this._WinNTFiledName != value))
                {
                    this.SendPropertyChanging();
                    this._WinNTFiledName = CDMS.SubString(value,50);
                    this.SendPropertyChanged("WinNTFiledName");
                }
            }
        }

        /// <summary>
        /// The three flags map to Bit columns and are copied as they are by serialization and
        /// Clone.
        /// </summary>
        [Column(Storage = "_IsUserList", DbType = "Bit", UpdateCheck = UpdateCheck.Never)]
        public bool IsUserList
        {
            get
            {
                return this._IsUserList;
            }
            set
            {
                if ((this._IsUserList != value))
                {
                    this.SendPropertyChanging();
                    this._IsUserList = value;
                    this.SendPropertyChanged("IsUserList");
                }
            }
        }

        [Column(Storage = "_Override_Allowed", DbType = "Bit", UpdateCheck = UpdateCheck.Never)]
        public bool Override_Allowed
        {
            get
            {
                return this._Override_Allowed;
            }
            set
            {
                if ((this._Override_Allowed != value))
                {
                    this.SendPropertyChanging();
                    this._Override_Allowed = value;
                    this.SendPropertyChanged("Override_Allowed");
                }
            }
        }

        [Column(Storage = "_MultiValue", DbType = "Bit", UpdateCheck = UpdateCheck.Never)]
        public bool MultiValue
        {
            get
            {
                return this._MultiValue;
            }
            set
            {
                if ((this._MultiValue != value))
                {
                    this.SendPropertyChanging();
                    this._MultiValue = value;
                    this.SendPropertyChanged("MultiValue");
                }
            }
        }

        [Column(Storage = "_Storage", DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string Storage
        {
            get
            {
                return this._Storage;
            }
            set
            {
                if ((this._Storage != value))
                {
                    this.SendPropertyChanging();
                    this._Storage = CDMS.SubString(value,50);
                    this.SendPropertyChanged("Storage");
                }
            }
        }

        /// <summary>
        /// Security level, stored as an int.
        /// </summary>
        [Column(Storage = "_Security", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public int Security
        {
            get
            {
                return this._Security;
            }
            set
            {
                // The change check runs before the clamp. Assigning -5 while 0 is stored still
                // fires both events and marks the record modified, then stores 0 again.
                if ((this._Security != value))
                {
                    this.SendPropertyChanging();
                    // Negative values are stored as 0, and zero or positive values pass unchanged.
                    if (value < 0)
                    {
                        value = 0;
                    }
                    this._Security = value;
                    this.SendPropertyChanged("Security");
                }
            }
        }

        [Column(Storage = "_TempUserName", DbType = "NVarChar(30)", UpdateCheck = UpdateCheck.Never)]
        public string TempUserName
        {
            get
            {
                return this._TempUserName;
            }
            set
            {
                if ((this._TempUserName != value))
                {
                    this.SendPropertyChanging();
                    this._TempUserName = CDMS.SubString(value,30);
                    this.SendPropertyChanged("TempUserName");
                }
            }
        }

        [Column(Storage = "_InheritKeyWord", DbType = "NVarChar(30)", UpdateCheck = UpdateCheck.Never)]
        public string InheritKeyWord
        {
            get
            {
                return this._InheritKeyWord;
            }
            set
            {
                if ((this._InheritKeyWord != value))
                {
                    this.SendPropertyChanging();
                    this._InheritKeyWord = CDMS.SubString(value,30);
                    this.SendPropertyChanged("InheritKeyWord");
                }
            }
        }

        /// <summary>
        /// OrderIndex is a 1000-character string column. The child queries sort by Box_order, not
        /// by this value.
        /// </summary>
        [Column(Storage = "_OrderIndex", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string OrderIndex
        {
            get
            {
                return this._OrderIndex;
            }
            set
            {
                if ((this._OrderIndex != value))
                {
                    this.SendPropertyChanging();
                    this._OrderIndex =CDMS.SubString(value,1000);
                    this.SendPropertyChanged("OrderIndex");
                }
            }
        }

        [Column(Storage = "_SSTabName", DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string SSTabName
        {
            get
            {
                return this._SSTabName;
            }
            set
            {
                if ((this._SSTabName != value))
                {
                    this.SendPropertyChanging();
                    this._SSTabName = CDMS.SubString(value,50);
                    this.SendPropertyChanged("SSTabName");
                }
            }
        }

        [Column(Storage = "_App_Flags", DbType = "NVarChar(500)", UpdateCheck = UpdateCheck.Never)]
        public string App_Flags
        {
            get
            {
                return this._App_Flags;
            }
            set
            {
                if ((this._App_Flags != value))
                {
                    this.SendPropertyChanging();
                    this._App_Flags = CDMS.SubString(value,500);
                    this.SendPropertyChanged("App_Flags");
                }
            }
        }

        [Column(Storage = "_ICON", DbType = "NVarChar(300)", UpdateCheck = UpdateCheck.Never)]
        public string ICON
        {
            get
            {
                return this._ICON;
            }
            set
            {
                if ((this._ICON != value))
                {
                    this.SendPropertyChanging();
                    this._ICON = CDMS.SubString(value,300);
                    this.SendPropertyChanged("ICON");
                }
            }
        }

        [Column(Storage = "_Comment", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string Comment
        {
            get
            {
                return this._Comment;
            }
            set
            {
                if ((this._Comment != value))
                {
                    this.SendPropertyChanging();
                    this._Comment = CDMS.SubString(value,1000);
                    this.SendPropertyChanged("Comment");
                }
            }
        }

        /// <summary>
        /// UserListCode, UserListDesc, UserListAccess and RoleList are parallel '|'-separated
        /// columns, where position i in each describes the same project user group.
        /// ProjectGroupList splits them, and GroupListToStr rebuilds all four together, so editing
        /// one column directly leaves the positions out of step.
        /// </summary>
        [Column(Storage = "_UserListCode", DbType = "NVarChar(500)", UpdateCheck = UpdateCheck.Never)]
        public string UserListCode
        {
            get
            {
                return this._UserListCode;
            }
            set
            {
                if ((this._UserListCode != value))
                {
                    this.SendPropertyChanging();
                    this._UserListCode = CDMS.SubString(value, 500);
                    this.SendPropertyChanged("UserListCode");
                }
            }
        }

        [Column(Storage = "_UserListDesc", DbType = "NVarChar(500)", UpdateCheck = UpdateCheck.Never)]
        public string UserListDesc
        {
            get
            {
                return this._UserListDesc;
            }
            set
            {
                if ((this._UserListDesc != value))
                {
                    this.SendPropertyChanging();
                    this._UserListDesc = CDMS.SubString(value, 500);
                    this.SendPropertyChanged("UserListDesc");
                }
            }
        }

        /// <summary>
        /// Roles for each group, with '|' between groups and ',' between the roles inside a group,
        /// for example 'ADMIN,EDIT|VIEW'.
        /// </summary>
        [Column(Storage = "_RoleList", DbType = "NVarChar(500)", UpdateCheck = UpdateCheck.Never)]
        public string RoleList
        {
            get
            {
                // The getter strips one leading '|' and writes the shorter string straight into
                // the field. Reading the property can therefore change _RoleList without raising
                // change events or marking the record modified.
                if (!string.IsNullOrEmpty( _RoleList) && _RoleList.StartsWith("|"))
                    _RoleList = _RoleList.Substring(1);
                return this._RoleList;

            }
            set
            {
                if ((this._RoleList != value))
                {
                    this.SendPropertyChanging();
                    // The cap is 499, not the declared 500, and the text is upper-cased, so role
                    // names read back through ProjectGroupList come out in upper case whatever
                    // case they were added in.
                    this._RoleList = CDMS.SubString(value, 499).ToUpper();
                    this.SendPropertyChanged("RoleList");
                }
            }
        }

        /// <summary>
        /// Access masks for each group, as decimal integers separated by '|'. ProjectGroupList
        /// parses each piece with int.Parse, so a non-numeric piece throws there.
        /// </summary>
        [Column(Storage = "_UserListAccess", DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string UserListAccess
        {
            get
            {
                return this._UserListAccess;
            }
            set
            {
                if ((this._UserListAccess != value))
                {
                    this.SendPropertyChanging();
                    this._UserListAccess = CDMS.SubString(value, 50);
                    this.SendPropertyChanged("UserListAccess");
                }
            }
        }

        [Column(Storage = "_EditCode_Expression", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string EditCode_Expression
        {
            get
            {
                return this._EditCode_Expression;
            }
            set
            {
                if ((this._EditCode_Expression != value))
                {
                    this.SendPropertyChanging();
                    this._EditCode_Expression = CDMS.SubString(value,1000);
                    this.SendPropertyChanged("EditCode_Expression");
                }
            }
        }

        [Column(Storage = "_EditDesc_Expression", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string EditDesc_Expression
        {
            get
            {
                return this._EditDesc_Expression;
            }
            set
            {
                if ((this._EditDesc_Expression != value))
                {
                    this.SendPropertyChanging();
                    this._EditDesc_Expression = CDMS.SubString(value, 1000);
                    this.SendPropertyChanged("EditDesc_Expression");
                }
            }
        }

        [Column(Storage = "_UpDate_Expression", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string UpDate_Expression
        {
            get
            {
                return this._UpDate_Expression;
            }
            set
            {
                if ((this._UpDate_Expression != value))
                {
                    this.SendPropertyChanging();
                    this._UpDate_Expression = CDMS.SubString(value,1000);
                    this.SendPropertyChanged("UpDate_Expression");
                }
            }
        }

        [Column(Storage = "_UpDateCond_Expression", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string UpDateCond_Expression
        {
            get
            {
                return this._UpDateCond_Expression;
            }
            set
            {
                if ((this._UpDateCond_Expression != value))
                {
                    this.SendPropertyChanging();
                    this._UpDateCond_Expression = CDMS.SubString(value,1000);
                    this.SendPropertyChanged("UpDateCond_Expression");
                }
            }
        }

        [Column(Storage = "_DeleteCond_Expression", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string DeleteCond_Expression
        {
            get
            {
                return this._DeleteCond_Expression;
            }
            set
            {
                if ((this._DeleteCond_Expression != value))
                {
                    this.SendPropertyChanging();
                    this._DeleteCond_Expression = CDMS.SubString(value,1000);
                    this.SendPropertyChanged("DeleteCond_Expression");
                }
            }
        }

        [Column(Storage = "_NewCond_Expression", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string NewCond_Expression
        {
            get
            {
                return this._NewCond_Expression;
            }
            set
            {
                if ((this._NewCond_Expression != value))
                {
                    this.SendPropertyChanging();
                    this._NewCond_Expression = CDMS.SubString(value,1000);
                    this.SendPropertyChanged("NewCond_Expression");
                }
            }
        }

        /// <summary>
        /// User1 to User5 are general 1000-character text columns with no use in this class beyond
        /// copying and serialization.
        /// </summary>
        [Column(Storage = "_User1", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string User1
        {
            get
            {
                return this._User1;
            }
            set
            {
                if ((this._User1 != value))
                {
                    this.SendPropertyChanging();
                    this._User1 = CDMS.SubString(value, 1000);
                    this.SendPropertyChanged("User1");
                }
            }
        }

        [Column(Storage = "_User2", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string User2
        {
            get
            {
                return this._User2;
            }
            set
            {
                if ((this._User2 != value))
                {
                    this.SendPropertyChanging();
                    this._User2 = CDMS.SubString(value, 1000);
                    this.SendPropertyChanged("User2");
                }
            }
        }

        [Column(Storage = "_User3", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string User3
        {
            get
            {
                return this._User3;
            }
            set
            {
                if ((this._User3 != value))
                {
                    this.SendPropertyChanging();
                    this._User3 = CDMS.SubString(value, 1000);
                    this.SendPropertyChanged("User3");
                }
            }
        }

        [Column(Storage = "_User4", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string User4
        {
            get
            {
                return this._User4;
            }
            set
            {
                if ((this._User4 != value))
                {
                    this.SendPropertyChanging();
                    this._User4 = CDMS.SubString(value, 1000);
                    this.SendPropertyChanged("User4");
                }
            }
        }

        [Column(Storage = "_User5", DbType = "NVarChar(1000)", UpdateCheck = UpdateCheck.Never)]
        public string User5
        {
            get
            {
                return this._User5;
            }
            set
            {
                if ((this._User5 != value))
                {
                    this.SendPropertyChanging();
                    this._User5 = CDMS.SubString(value, 1000);
                    this.SendPropertyChanged("User5");
                }
            }
        }

        /// <summary>
        /// Raised by every setter before a field changes. LINQ to SQL subscribes to it while it
        /// tracks the entity.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sends the shared empty-name arguments. With no subscribers nothing happens.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Sets StatusModify even when no handler is attached, so every setter call that really
        /// changes a value leaves the record flagged as changed.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            this.StatusModify = true;
        }

        #endregion

        #endregion

        #region
        /// <summary>
        /// 
        /// </summary>
        /// <returns>数据库DefActive对象</returns>
        /// <remarks>写TEMPDEFN表</remarks>
        public override bool Write()
        {
            // Holds muxConsole for the whole insert or update so no other thread uses DContext in
            // the meantime, and the finally block releases it on every path, including the early
            // return. It returns false when writing is disabled or the insert or Modify fails.
            // It returns true otherwise, including when neither WriteDataBase nor ModifyDataBase is
            // set and nothing is done.
            dBSource.muxConsole.WaitOne();
            try
            {
                // When dBSource.IsWriteToDataBase is false nothing is submitted and the caller
                // gets false.
                if (!dBSource.IsWriteToDataBase)
                {
                    return false;
                }

                if (this.WriteDataBase)
                {
                    // A child created before its parent was saved carries ParentDefnID 0. Once the
                    // in-memory parent has a positive DefnID, the link is refreshed here before
                    // the insert. Reading ParentTempDefn can take muxConsole again while this
                    // method holds it, so the lock must let the holding thread take it again.
                    if (this.ParentTempDefn != null && this.ParentTempDefn.DefnID > 0)
                    {
                        this.ParentDefnID = this.ParentTempDefn.DefnID;
                    }
                    // DefnID is reset to 0 because the database generates it. After
                    // DataBaseSubmit, AutoSync.OnInsert puts the new identity back, so the audit
                    // on the next line records the real ID.
                    this.DefnID = 0;
                    dBSource.DContext.TempDefn.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    // The creation audit is written only after a successful submit and carries the
                    // new DefnID.
                    dBSource.NewAudit(enActionType.TempDefnCreate, this.DefnID);
                    StatusWriteToDB = true;
                }
                else if (this.ModifyDataBase)
                {
                    // For an existing record the pending changes are submitted by Modify, still
                    // inside this lock.
                    return this.Modify();
                }
                return true;
            }
            catch (Exception e)
            {
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.TempDefn.DeleteOnSubmit(this);
                // The error is logged with the class and method name, and the caller sees only
                // false, so exceptions never leave Write.
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr,e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns>数据库DefActive对象</returns>
        /// <remarks>删除TEMPDEFN表中相应记录</remarks>
        public override bool Delete()
        {
            // Deletes from the bottom up: first the attribute templates, then the child templates
            // (each through this same method), then the logic project records matched by
            // DefLogicProjectList, and this row last. Each nested Delete takes muxConsole while
            // this call already holds it and submits on its own, so the lock must let the holding
            // thread take it again. Rows removed by nested calls stay removed even if this row's
            // own submit fails.
            dBSource.muxConsole.WaitOne();
            // Records whether this row has been queued for deletion, so the catch block knows
            // whether to hand it back to InsertOnSubmit.
            bool StatusDelete = false;
            try
            {
                List<DefLogicProject> defLogicProjectList = this.DefLogicProjectList;
                if (defLogicProjectList == null)
                {
                    return false;
                }
                // The dependants are the rows stored under this DefnID, read from the database:
                // AttrTempDefnList and ChildTempDefnList can hold the lists or the template of
                // another template found by code (the ###, @@# and @## prefixes).
                List<TempDefn> storedList = dBSource.DContext.TempDefn.Where(td => this.DefnID > 0 && td.DefnID > 0 && td.ParentDefnID == this.DefnID && td.KeyWord != null).ToList();
                foreach (TempDefn attrDefn in storedList.Where(t => t.HLevel >= 100))
                {
                    attrDefn.dBSource = dBSource;
                    attrDefn.Delete();
                }

                foreach (var td in storedList.Where(t => t.HLevel < 100))
                {
                    td.dBSource = dBSource;
                    td.Delete();
                }

                foreach (DefLogicProject lp in defLogicProjectList)
                {
                    lp.Delete();
                }

                // This row is queued only after every dependant's own Delete has run, and it
                // reaches the database with the DataBaseSubmit on the next line.
                dBSource.DContext.TempDefn.DeleteOnSubmit(this);
                StatusDelete = true;

                dBSource.DataBaseSubmit();
                // The audit text is built from the ToString property and dBSource.ComputerName.
                // DefnID is still readable here because the object keeps its field values after
                // the delete.
                dBSource.NewAudit(enActionType.TempDefnDelete, this.DefnID, " 删除模版:" + ToString + " 操作计算机:" + dBSource.ComputerName);
                return true;
            }
            catch (Exception ex)
            {
                // The object goes to InsertOnSubmit only when DeleteOnSubmit already ran for it and
                // is not yet submitted, so a failure in a nested delete or after the submit leaves
                // this row's context state alone.
                if (StatusDelete && dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                {
                    dBSource.DContext.TempDefn.InsertOnSubmit(this);
                }
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns>数据库DefActive对象的状态</returns>
        /// <remarks>修改TEMPDEFN表中相应记录</remarks>
        public override bool Modify()
        {
            // Submits pending changes through dBSource.DataBaseSubmit with RefreshMode.KeepChanges
            // and audits this DefnID. It takes no lock itself: Write calls it while holding
            // muxConsole, and GroupListToStr calls it without the lock. When ModifyDataBase is
            // false it does nothing and still returns true, and failures are logged and return
            // false.
            try
            {
                if (this.ModifyDataBase)
                {
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.TempDefnModify, this.DefnID);
                    StatusModifyToDB = true;
                }

                return true;
            }
            catch (Exception e)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsUpDateSQLErr, e.Message);
                return false;
            }
        }
        #endregion

        #region
        /// <summary>
        /// 
        /// </summary>
        /// <returns>唯一码</returns>
        /// <remarks>获取数据库DefActive对象的唯一码</remarks>
       public string IndexKeyWord { get { return dBSource.DBSourceCode + "TD" + DefnID; } }
       /// <summary>
        /// 
        /// </summary>
        /// <returns>string</returns>
        /// <remarks> 转化模版为String"Code(Description)"</remarks>
       public string ToString { get { return dBSource.ToStrings(Code, Description); } }
       /// <summary>
        /// 
        /// </summary>
        /// <returns>唯一码</returns>
        /// <remarks>获取数据库DefActive对象的唯一码</remarks>
        public int ID { get { return DefnID; } }
        #endregion

        #region

        /// <summary>
        ///  儿子节点模版列表
        /// </summary>
        public List<TempDefn> ChildTempDefnList
        {
            // Built once and cached. It loads all direct children into the cache shared with
            // AttrTempDefnList, keeps those below HLevel 100, then resolves the code prefixes. The
            // setter replaces the cache outright, and later reads return the assigned list as it
            // is.
            get
            {
                //不存在，查找并更新
                if (this.mChildTempDefnList == null)
                {
                    // Failures are logged, and when the list could not be built an empty one,
                    // not cached, is returned instead of null.
                    try
                    {
                        //查找所有儿子模版
                        if (this.mAllChildTempDefnList == null)
                        {
                            dBSource.muxConsole.WaitOne();
                            try
                            {
                                // A row qualifies when it has a positive DefnID, points at this
                                // DefnID and has a KeyWord, and rows are sorted by Box_order. An
                                // unsaved template (DefnID 0) matches no rows. Each loaded row
                                // gets this dBSource so its own lazy members can query.
                                this.mAllChildTempDefnList = dBSource.DContext.TempDefn.Where(td => this.DefnID > 0 && td.DefnID > 0 && td.ParentDefnID == this.DefnID && td.KeyWord != null).OrderBy(tdor => tdor.Box_order).ToList();
                                foreach (TempDefn td in this.mAllChildTempDefnList)
                                    td.dBSource = dBSource;
                            }
                            catch
                            {
                                // A failed query leaves the shared cache unset, so a later read
                                // of either child view queries the database again.
                                this.mAllChildTempDefnList = null;
                                throw;
                            }
                            finally
                            {
                                dBSource.muxConsole.ReleaseMutex();
                            }
                        }

                        //钩出非属性的儿子模版
                        this.mChildTempDefnList = new List<TempDefn>();
                        foreach (TempDefn td in this.mAllChildTempDefnList)
                        {
                            // HLevel below 100 marks a child template. Rows at 100 and above are
                            // attributes, which AttrTempDefnList gathers from the same cache.
                            if (td.HLevel < 100)
                                this.mChildTempDefnList.Add(td);
                        }

                        //寻找###、@@#、@##开头的模版，并用对应代码的模版替换或设置
                        {
                            // Replacements for the ### prefix are collected by index and applied
                            // after the loop, because assigning into a List<T> while a foreach
                            // runs over it invalidates the enumerator.
                            System.Collections.Hashtable tempHashtable = new System.Collections.Hashtable();
                            {
                                int tempDefnIndex = 0;
                                foreach (TempDefn td in this.mChildTempDefnList)
                                {
                                    // '###' replaces the whole entry with the first template that
                                    // dBSource.GetTempDefnByCode returns for the rest of the code,
                                    // so '###ABC' looks up 'ABC'. If the lookup returns nothing,
                                    // the prefixed entry stays in the list.
                                    if (td.Code.StartsWith("###"))
                                    {
                                        List<TempDefn> lTempDefn = dBSource.GetTempDefnByCode(td.Code.Substring(3));
                                        if (lTempDefn != null && lTempDefn.Count() > 0)
                                            tempHashtable.Add(tempDefnIndex, lTempDefn[0]);
                                    }
                                    else if (td.Code.StartsWith("@@#"))
                                    {
                                        // '@@#' keeps the entry but makes its attribute list the
                                        // same list object as the found template's, so a change to
                                        // either list shows in both.
                                        List<TempDefn> lTempDefn = dBSource.GetTempDefnByCode(td.Code.Substring(3));
                                        if (lTempDefn != null && lTempDefn.Count() > 0)
                                            this.mChildTempDefnList[tempDefnIndex].AttrTempDefnList = lTempDefn[0].AttrTempDefnList;
                                    }
                                    else if (td.Code.StartsWith("@##"))
                                    {
                                        // '@##' shares both the attribute list and the child list
                                        // of the found template. Reading them also runs that
                                        // template's own lazy loading.
                                        List<TempDefn> lTempDefn = dBSource.GetTempDefnByCode(td.Code.Substring(3));
                                        if (lTempDefn != null && lTempDefn.Count() > 0)
                                        {
                                            this.mChildTempDefnList[tempDefnIndex].AttrTempDefnList = lTempDefn[0].AttrTempDefnList;
                                            this.mChildTempDefnList[tempDefnIndex].ChildTempDefnList = lTempDefn[0].ChildTempDefnList;
                                        }
                                    }
                                    tempDefnIndex++;
                                }

                                // Each stored pair writes the found template into the slot it
                                // replaces. The indexes still match because entries are only
                                // swapped, never inserted or removed.
                                if (tempHashtable.Count > 0)
                                    foreach (System.Collections.DictionaryEntry de in tempHashtable)
                                        this.mChildTempDefnList[(int)de.Key] = (TempDefn)de.Value;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // With dBSource.IsDebug the full exception text, including the stack
                        // trace, is logged. Otherwise only the message is logged.
                        dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, dBSource.IsDebug ? e.ToString() : e.Message);
                        if (this.mChildTempDefnList == null)
                            return new List<TempDefn>();
                    }
                }
                // Every read returns the same list object, so callers that add to it, such as
                // NewChildTempDefn and AddChildTempDefn, change the cache directly.
                return this.mChildTempDefnList;

            }
            set
            {
                this.mChildTempDefnList = value;
            }
        }

        /// <summary>
        ///  属性模版列表
        /// </summary>
        public List<TempDefn> AttrTempDefnList
        {
            // Uses the same cached query as ChildTempDefnList, so whichever view is read first
            // fills mAllChildTempDefnList for both. No prefix substitution happens here, and a
            // failed query is passed to the caller and leaves both caches unset.
            get
            {
                //不存在，查找并更新
                if (this.mAttrTempDefnList == null)
                {
                    if (this.mAllChildTempDefnList == null)
                    {
                        dBSource.muxConsole.WaitOne();
                        try
                        {
                            this.mAllChildTempDefnList = dBSource.DContext.TempDefn.Where(td => this.DefnID > 0 && td.DefnID > 0 && td.ParentDefnID == this.DefnID && td.KeyWord != null).OrderBy(tdor => tdor.Box_order).ToList();
                            foreach (TempDefn td in this.mAllChildTempDefnList)
                                td.dBSource = dBSource;
                        }
                        catch
                        {
                            this.mAllChildTempDefnList = null;
                            throw;
                        }
                        finally
                        {
                            dBSource.muxConsole.ReleaseMutex();
                        }
                    }

                    this.mAttrTempDefnList = new List<TempDefn>();
                    foreach (TempDefn td in this.mAllChildTempDefnList)
                    {
                        // Rows at HLevel 100 or above are attributes. For example, a Doc child at
                        // level 3 goes to the child view, and a User attribute at 100 comes here.
                        if (td.HLevel >= 100)
                            this.mAttrTempDefnList.Add(td);
                    }
                }
                return this.mAttrTempDefnList;

            }
            // The given list object is used directly. The @@# and @## handling in
            // ChildTempDefnList relies on this to share lists between templates.
            set
            {
                this.mAttrTempDefnList = value;
            }
        }

        /// <summary>
        /// 由KeyWord查找模版
        /// </summary>
        /// <param name="keyWord"></param>
        /// <returns>模版</returns>
        public TempDefn GetDefnByKeyWord(string keyWord)
        {
            // Searches only this template and its attribute templates, not child templates, with
            // case-sensitive Equals. Because KeyWord is stored upper-cased, 'drawing' finds
            // nothing where 'DRAWING' matches. It returns null when nothing matches.
            if (this.KeyWord.Equals(keyWord))
                return this;
            foreach (TempDefn td in this.AttrTempDefnList)
            {
                if (td.KeyWord.Equals(keyWord))
                    return td;
            }
            return null;
        }


        /// <summary>
        /// 工程用户组集合
        /// </summary>
        public List<TempProjectGroup> ProjectGroupList
        {
            // Parsed once and then cached. Later direct edits to the four columns do not show
            // here, while AddTempProjectGroup and DeleteTempProjectGroup edit this cached list and
            // then write it back.
            get
            {
                if (this.mProjectGroupList == null)
                {
                    this.mProjectGroupList = new List<TempProjectGroup>();

                    // Positions line up across the four arrays. Taking CDMS.DivideStr as splitting
                    // on the separator: UserListCode 'A|B', UserListDesc 'Alpha', UserListAccess
                    // '3|5' and RoleList 'R1,R2|R3' give group A (Alpha, mask 3, roles R1 and R2)
                    // and group B (empty description, mask 5, role R3).
                    string[] teamCodeList = CDMS.DivideStr(this.UserListCode, "|");
                    string[] teamDescList = CDMS.DivideStr(this.UserListDesc, "|");
                    string[] teamAccessList = CDMS.DivideStr(this.UserListAccess, "|");
                    string[] RoleList = CDMS.DivideStr(this.RoleList, "|");
                    // A null code array, a single null code or a single empty code all mean there
                    // are no groups, and the empty list is cached.
                    if (teamCodeList == null)
                    {
                        return mProjectGroupList;
                    }
                    else if ((teamCodeList.Count() == 1) && teamCodeList[0] == null)
                    {
                        return mProjectGroupList;
                    }
                    else if ((teamCodeList.Count() == 1) && teamCodeList[0] == "")
                    {
                        return mProjectGroupList;
                    }
                    for (int i = 0; i < teamCodeList.Count(); i++)
                    {
                        TempProjectGroup tempPG = new TempProjectGroup();
                        tempPG.Code = teamCodeList[i];
                        // When a parallel list is shorter, the missing parts are filled per group:
                        // the description becomes '', the mask 0, and the roles a list holding one
                        // empty string.
                        tempPG.Description = teamDescList.Count() > i ? teamDescList[i] : "";
                        // int.Parse throws on a non-numeric piece. AddTempProjectGroup catches
                        // that and returns false, and other callers receive the exception.
                        tempPG.Mask = teamAccessList.Count() > i ? int.Parse(teamAccessList[i]) : 0;
                        tempPG.RoleList = RoleList.Count() > i ? CDMS.DivideStr(RoleList[i], ",").ToList() : new List<string> { "" };
                        this.mProjectGroupList.Add(tempPG);
                    }

                }
                return this.mProjectGroupList;
            }
        }

        /// <summary>
        /// 从工程用户组集合中移除一个工程用户组
        /// </summary>
        /// <param name="tempProjectGroup"></param>
        /// <returns>移除是否成功</returns>
        public bool DeleteTempProjectGroup(TempProjectGroup tempProjectGroup)
        {
            // Removes the group only if the cached list was already built and its Equals-based
            // Contains finds it. It then always rebuilds the four columns and submits through
            // Modify. When the cache was never built, GroupListToStr parses the columns first, so
            // the call rewrites unchanged data. It returns false only when an exception occurs.
            try
            {
                if (this.mProjectGroupList != null)
                {
                    if (this.mProjectGroupList.Contains(tempProjectGroup))
                    {
                        this.mProjectGroupList.Remove(tempProjectGroup);
                    }
                }
                this.GroupListToStr();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 将一个工程用户组添加到工程用户组集合中
        /// </summary>
        /// <param name="Code"></param>
        /// <param name="Description"></param>
        /// <param name="Roles"></param>
        /// <param name="mask"></param>
        /// <returns>是否添加成功</returns>
        public bool AddTempProjectGroup(string Code, string Description,string Roles, int mask)
        {
            // Rejects a code that matches an existing group ignoring case, so 'team' is refused
            // when 'TEAM' exists, and returns false. Otherwise the group is appended to the cached
            // list and all four columns are rebuilt and submitted. Any exception also returns
            // false, including one from a null Code or from parsing the existing masks.
            try
            {
                foreach (TempProjectGroup tpg in this.ProjectGroupList)
                {
                    if (tpg.Code.ToUpper() == Code.ToUpper())
                        return false;
                }
                TempProjectGroup tempPG = new TempProjectGroup();
                tempPG.Code = Code;
                tempPG.Description = Description;
                // Roles is split on ','. The RoleList setter upper-cases the roles when
                // GroupListToStr joins them into the column.
                tempPG.RoleList = CDMS.DivideStr(Roles, ",").ToList(); ;
                tempPG.Mask = mask;
                this.ProjectGroupList.Add(tempPG);
                this.GroupListToStr();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 将工程用户组集合类型转化
        /// </summary>
        public void GroupListToStr()
        {
            // Reading ProjectGroupList before the columns are cleared makes sure the cache is
            // parsed from the old values. In the reverse order it would be parsed from empty
            // strings.
            List<TempProjectGroup> groupList = this.ProjectGroupList;
            // The columns are reset to '' so the first group is appended without a leading '|' and
            // each later group with one.
            this.UserListCode = "";
            this.UserListDesc = "";
            this.UserListAccess = "";
            this.RoleList = "";
            bool firstGroup = true;
            foreach (TempProjectGroup tpg in groupList)
            {
                // Each step reads the backing field and writes through the setter, so the
                // SubString limits apply to the growing string and change events fire once per
                // group. Two groups A and B give 'A' and then 'A|B'.
                this.UserListCode = this._UserListCode + (firstGroup ? "" : "|") + tpg.Code;
                this.UserListDesc = this._UserListDesc + (firstGroup ? "" : "|") + tpg.Description;
                this.UserListAccess = this._UserListAccess + (firstGroup ? "" : "|") + tpg.Mask;
                // Roles inside a group are joined with ',' and groups with '|', which is the
                // format ProjectGroupList parses.
                this.RoleList = this._RoleList + (firstGroup ? "" : "|") + CDMS.ListToString(tpg.RoleList, ",");
                firstGroup = false;
            }
            // The rebuilt columns are submitted at once through Modify, without taking muxConsole
            // here.
            this.Modify();
        }



        /// <summary>
        /// 父亲节点模版
        /// </summary>
        public TempDefn ParentTempDefn
        {
            // When ParentDefnID is 0 it returns whatever parent was set in memory, possibly null,
            // without a query. Otherwise it returns the cached parent or runs a one-time query by
            // ID.
            get
            {
                if (this.ParentDefnID == 0)
                    return this.mParentTempDefn;
                else if (this.mParentTempDefn != null)
                    return this.mParentTempDefn;

                dBSource.muxConsole.WaitOne();
                try
                {
                    // Single throws when no row, or more than one row, has that ID. The empty
                    // catch turns that into a null result, and because the cache then stays null
                    // the query runs again on the next read.
                    this.mParentTempDefn = dBSource.DContext.TempDefn.Single<TempDefn>(td => td.DefnID == this.ParentDefnID);
                    if (this.mParentTempDefn != null)
                        this.mParentTempDefn.dBSource = dBSource;
                }
                catch
                {
                }
                finally
                {
                    dBSource.muxConsole.ReleaseMutex();
                }

                return this.mParentTempDefn;
            }
            set
            {
                // A null value is ignored, so the parent link cannot be cleared here. User and
                // Common templates become attributes at level 100, and any other type sits one
                // level below the parent, so a parent at level 2 gives 3. Attr_type must be set
                // before the parent is assigned. ParentDefnID takes the parent's DefnID, which is
                // 0 while the parent is unsaved.
                if (value != null)
                {
                    this.mParentTempDefn = value;
                    if (this.Attr_type == enAttrType.User || this.Attr_type == enAttrType.Common)
                    {
                        this.HLevel = 100;
                    }
                    else
                    {
                        this.HLevel = this.mParentTempDefn.HLevel + 1;
                    }
                    this.ParentDefnID = this.mParentTempDefn.DefnID;
                }
            }
        }

        /// <summary>
        /// 新建一个儿子模版
        /// </summary>
        /// <param name="TempDefnType"></param>
        /// <returns>新建的儿子模版</returns>
        public TempDefn NewChildTempDefn(enAttrType TempDefnType)
        {
            // The new template exists only in memory: it gets this dBSource, its type, this DefnID
            // as parent and StatusNew, and nothing is written until Write is called on it. Project
            // and Doc types go to the child list one level deeper, so a parent at level 1 gives 2.
            // All other types go to the attribute list at 100. Reading either list loads existing
            // rows first, so the new entry ends up after them. The parent cache is set to this
            // template.
            TempDefn lTempDefn = new TempDefn();
            lTempDefn.dBSource = this.dBSource;
            lTempDefn.Attr_type = TempDefnType;
            lTempDefn.ParentTempDefn = this;

            if (TempDefnType == enAttrType.Project || TempDefnType == enAttrType.Doc)
            {
                lTempDefn.HLevel = this.HLevel + 1;
                this.ChildTempDefnList.Add(lTempDefn);
            }
            else
            {
                lTempDefn.HLevel = 100;
                this.AttrTempDefnList.Add(lTempDefn);
            }
            lTempDefn.StatusNew = true;
            return lTempDefn;
        }

        /// <summary>
        /// 将mtempDefn加到当前模版中
        /// </summary>
        /// <param name="mtempDefn"></param>
        /// <returns>是否加入到模板中</returns>
        public bool AddChildTempDefn(TempDefn mtempDefn)
        {
            // Refuses the template when its KeyWord equals, case-sensitively, the KeyWord of any
            // current child or attribute. Otherwise it sets only ParentDefnID and appends the
            // template to the child list whatever its HLevel. HLevel, the parent cache and the
            // database are left as they are.
            foreach (TempDefn td in this.ChildTempDefnList)
            {
                if (td.KeyWord == mtempDefn.KeyWord)
                    return false;
            }
            foreach (TempDefn td in this.AttrTempDefnList)
            {
                if (td.KeyWord == mtempDefn.KeyWord)
                    return false;
            }
            mtempDefn.ParentDefnID = DefnID;
            this.ChildTempDefnList.Add(mtempDefn);
            return true;
        }

        /// <summary>
        /// 新建一个特定名称的儿子模版
        /// </summary>
        /// <param name="TempDefnType"></param>
        /// <param name="KeyWord"></param>
        /// <returns>特定名称的儿子模版</returns>
        public TempDefn NewChildTempDefn(enAttrType TempDefnType, string KeyWord)
        {
            // Creates the child through the one-argument overload and then sets KeyWord, which
            // stores the keyword trimmed and upper-cased. The child is therefore already in the
            // parent's list before it has a keyword.
            TempDefn tempTempDefn = this.NewChildTempDefn(TempDefnType);
            tempTempDefn.KeyWord = KeyWord;
            return tempTempDefn;
        }
        #endregion

        #region
        /// <summary>
        /// 激活逻辑的工程集合
        /// </summary>
        public List<DefLogicProject> DefLogicProjectList
        {
            get
            {
                // Finds the root template by walking ParentTempDefn upward, and each step can
                // query the database. A chain longer than 100 steps caches and returns an empty
                // list without running the query.
                if (this.mDefLogicProjectList == null)
                {
                    int depth = 0;
                    TempDefn parentTempDefn = this;

                    while (parentTempDefn.ParentTempDefn != null)
                    {
                        parentTempDefn = parentTempDefn.ParentTempDefn;
                        depth += 1;
                        if (depth > 100)
                        {
                            this.mDefLogicProjectList = new List<DefLogicProject>();
                            return this.mDefLogicProjectList;
                        }
                    }
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        // A record matches when O_Code starts with the root's Code plus
                        // '_TEMPDEFN_' and its O_ParentKeyWord is this KeyWord. It also matches
                        // when O_Code starts with the root Code, '_', this KeyWord and '_'. For
                        // root 'P1' and keyword 'DRAW', 'P1_TEMPDEFN_X' with parent keyword DRAW
                        // matches and so does 'P1_DRAW_NEW', but 'P2_DRAW_NEW' does not.
                        this.mDefLogicProjectList = dBSource.DContext.DefLogicProject.Where(
                            dlp =>
                                (dlp.O_Code.StartsWith(parentTempDefn.Code + "_TEMPDEFN_") && dlp.O_ParentKeyWord == this.KeyWord) ||
                                (dlp.O_Code.StartsWith(parentTempDefn.Code + "_" + this.KeyWord + "_"))
                            ).ToList();
                        // Each record gets this dBSource so its Delete, called from this class's
                        // Delete, has a data source.
                        foreach (DefLogicProject dlp in mDefLogicProjectList)
                        {
                            dlp.dBSource = dBSource;
                        }
                    }
                    catch (Exception e)
                    {
                        // On failure the cache stays null and the getter returns null, so the next
                        // read runs the query again.
                        this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, dBSource.IsDebug ? e.ToString() : e.Message);
                    }
                    finally
                    {
                        dBSource.muxConsole.ReleaseMutex();
                    }
                }
                return this.mDefLogicProjectList;
            }
            set
            {
                this.mDefLogicProjectList = value;
            }
        }

        /// <summary>
        /// Breadth-first search of this subtree: bboundList is a queue of templates still to visit,
        /// each visited template and its attributes go into tempList, and its children are queued.
        /// Code is then compared ignoring case, and the first hit in that order wins, so this
        /// template comes before its attributes, and they come before its children. Attributes' own
        /// children are not searched. Any exception, for example from a null Code, ends the search
        /// with null.
        /// </summary>
        public TempDefn GetTempDefnByCode(string code)
        {
            try
            {
                List<TempDefn> tempList = new List<TempDefn>();
                List<TempDefn> bboundList = new List<TempDefn>();
                bboundList.Add(this);
                while (bboundList.Count() > 0)
                {
                    tempList.Add(bboundList[0]);
                    foreach (TempDefn td in bboundList[0].AttrTempDefnList)
                        tempList.Add(td);

                    foreach (TempDefn td in bboundList[0].ChildTempDefnList)
                        bboundList.Add(td);

                    bboundList.RemoveAt(0);
                }

                foreach (TempDefn td in tempList)
                {
                    if (td.Code.ToUpper() == code.ToUpper())
                        return td;
                }
            }
            catch { }
            return null;
        }
        #endregion

        #region
        /// <summary>
        /// 获取激活逻辑名
        /// </summary>
        /// <param name="ActiveType"></param>
        /// <returns>激活名</returns>
        protected override string ActiveCode(string ActiveType)
        {
            // Builds the logic code prefix from the root template's Code, '_TEMPDEFN_', this Code
            // and, when ActiveType is not empty, ActiveType plus '_'. Root 'P1', code 'DOC' and
            // type 'NEW' give 'P1_TEMPDEFN_DOC_NEW_', and an empty type gives 'P1_TEMPDEFN_DOC_'.
            // A null ActiveType throws on Length.
            return this.ProjectTempdefn.Code + "_TEMPDEFN_" + this.Code + "_" + (ActiveType.Length == 0 ? "" : ActiveType + "_");
        }

        #endregion

        #region
        /// <summary>
        /// 从当前节点向上找祖父模版，直到找出
        /// </summary>
        public TempDefn ProjectTempdefn
        {
            get
            {
                // Walks ParentTempDefn links to the top and caches the result, and a template with
                // no parent is its own root. After 101 steps the walk stops and the template
                // reached at that point is cached as the root. The cache is never refreshed, so
                // re-parenting later does not change it.
                if (this.mProjectTempdefn == null)
                {
                    int depth = 0;
                    this.mProjectTempdefn = this;

                    while (this.mProjectTempdefn.ParentTempDefn != null)
                    {
                        this.mProjectTempdefn = this.mProjectTempdefn.ParentTempDefn;
                        depth += 1;
                        if (depth > 100)
                        {
                            break;
                        }
                    }
                }
                return this.mProjectTempdefn;
            }
        }

        /// <summary>
        /// 获取当前模版及其儿子模版
        /// </summary>
        public List<TempDefn> AllTempDefnList
        {
            get
            {
                // A one-time snapshot of this template followed by its direct child templates in
                // ChildTempDefnList order. Attribute templates and deeper levels are not included,
                // and children added later do not appear.
                if (this.mAllTempDefnList == null)
                {
                    this.mAllTempDefnList = new List<TempDefn>();
                    this.mAllTempDefnList.Add(this);
                    foreach(TempDefn td  in this.ChildTempDefnList)
                    {
                        this.mAllTempDefnList.Add(td);
                    }
                }
                return this.mAllTempDefnList;
            }
        }

        /// <summary>
        /// 用另一个模版复制当前模版属性
        /// </summary>
        /// <param name="tempdefn"></param>
        /// <returns></returns>
        public bool Clone(TempDefn tempdefn)
        {
            // Copies every mapped value except ParentDefnID, DefnID and SSTabName from tempdefn
            // into this object. The values go through the setters, so limits and upper-casing
            // apply and each changed value marks this record modified, but nothing is submitted.
            // Cached lists are not copied. Any exception, including a null tempdefn, returns false
            // and keeps the values copied so far.
            try
            {
                // HLevel is copied but the parent link is not. A clone placed under another parent
                // keeps the source level until ParentTempDefn is assigned, and that assignment
                // recomputes the level.
                this.HLevel = tempdefn.HLevel;
                this.KeyWord = tempdefn.KeyWord;
                this.Code = tempdefn.Code;
                this.CreaterRole = tempdefn.CreaterRole;
                this.EditRole = tempdefn.EditRole;
                this.ShowRole = tempdefn.ShowRole;
                this.Attr_Name = tempdefn.Attr_Name;
                this.Attr_Class = tempdefn.Attr_Class;
                this.Attr_type = tempdefn.Attr_type;
                this.Data_Type = tempdefn.Data_Type;
                this.Attr_Width = tempdefn.Attr_Width;
                this.Description = tempdefn.Description;
                this.Box_order = tempdefn.Box_order;
                this.DefaultCode = tempdefn.DefaultCode;
                this.DefaultDescription = tempdefn.DefaultDescription;
                this.Cond_Code_Expression = tempdefn.Cond_Code_Expression;
                this.Cond_Desc_Expression = tempdefn.Cond_Desc_Expression;
                this.Dec_places = tempdefn.Dec_places;
                this.Code_Expression = tempdefn.Code_Expression;
                this.Desc_Expression = tempdefn.Desc_Expression;
                this.RefCode_Expression = tempdefn.RefCode_Expression;
                this.RefDesc_Expression = tempdefn.RefDesc_Expression;
                this.ProjectManageType = tempdefn.ProjectManageType;
                this.FileName = tempdefn.FileName;
                this.SeedName = tempdefn.SeedName;
                this.TableName = tempdefn.TableName;
                this.FieldNameCODE = tempdefn.FieldNameCODE;
                this.FieldNameDESC = tempdefn.FieldNameDESC;
                this.WinNTFiledName = tempdefn.WinNTFiledName;
                this.IsUserList = tempdefn.IsUserList;
                this.Override_Allowed = tempdefn.Override_Allowed;
                this.MultiValue = tempdefn.MultiValue;
                this.Storage = tempdefn.Storage;
                this.TempUserName = tempdefn.TempUserName;
                this.InheritKeyWord = tempdefn.InheritKeyWord;
                this.OrderIndex = tempdefn.OrderIndex;
                this.App_Flags = tempdefn.App_Flags;
                this.Security = tempdefn.Security;
                this.ICON = tempdefn.ICON;
                this.Comment = tempdefn.Comment;
                this.UserListCode = tempdefn.UserListCode;
                this.UserListDesc = tempdefn.UserListDesc;
                // RoleList is read through the source's getter, which first strips a leading '|'
                // from the source's own field.
                this.RoleList = tempdefn.RoleList;
                this.UserListAccess = tempdefn.UserListAccess;
                this.EditCode_Expression = tempdefn.EditCode_Expression;
                this.EditDesc_Expression = tempdefn.EditDesc_Expression;
                this.UpDate_Expression = tempdefn.UpDate_Expression;
                this.UpDateCond_Expression = tempdefn.UpDateCond_Expression;
                this.DeleteCond_Expression = tempdefn.DeleteCond_Expression;
                this.NewCond_Expression = tempdefn.NewCond_Expression;
                this.User1 = tempdefn.User1;
                this.User2 = tempdefn.User2;
                this.User3 = tempdefn.User3;
                this.User4 = tempdefn.User4;
                this.User5 = tempdefn.User5;
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

    }
}
