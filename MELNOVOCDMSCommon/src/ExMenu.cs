/*
 * Describes one menu entry for the host application: display data (name, bitmap, tooltip, ID,
 * key), placement (menu position, tree position, separator, three rectangles), the current
 * selection (projects, documents, arbitrary objects, database source, name and server) and a
 * parent/child tree. Subclasses override the virtual Measure methods and OnExMenuCmd; the base
 * versions return Enabled, Hide, the menu name and an empty result. Assigning SubMenuList links
 * each child back through ParentMenu, while setting ParentMenu alone does not add the menu to a
 * parent's list. The static callTheApp delegate is shared by every instance and stays null until
 * the host assigns it.
 */
using System;
using System.Collections.Generic;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 菜单基础类
    /// </summary>
    public class ExMenu
    {
        #region 私有成员

        /// <summary>
        /// Stays null until MenuToolBarBitmap is assigned, so consumers must handle a menu without
        /// an image.
        /// </summary>
        private System.Drawing.Bitmap menuToolbarBitmap = null;           //菜单对应的图片
        private string menuToolTipText = "";                              //菜单提示信息

        private string menuName="默认菜单";                       //菜单文本
        private int menuID = 0;                                     //菜单编号
        /// <summary>
        /// Starts as an empty list, but the SelProjectList setter accepts null, so readers must
        /// handle both an empty list and null.
        /// </summary>
        private List<Project> selProjectList=new List<Project>();           //选定的项目源，若为空，则对任何项目源进行操作
        private List<Doc> selDocList = new List<Doc>();                    //选定的文档，若为空，则对任何文档都进行操作
        private enMenuType menuType = enMenuType.Single;                //菜单类型
        /// <summary>
        /// Starts at -1, outside the 0/1/2 values the field comment lists; the SeparatorPos setter
        /// stores any int without checking it.
        /// </summary>
        private int iSeparatorPos = -1;                                 //分割符位置 0/1/2
        /// <summary>
        /// Has no initializer, so SubMenuList returns null until a list is assigned; callers must
        /// null-check before iterating.
        /// </summary>
        private List<ExMenu> subMenuList;                                //子菜单列表
        private ExMenu parentMenu = null;                                //父菜单
        private enMenuPosition menuPosition = enMenuPosition.TVProject;   //菜单位置
        private enTVMenuPosition tvMenuPosition = enTVMenuPosition.Default;                      //菜单在树图中的位置
        /// <summary>
        /// Defaults to false; the Enabled property only stores and returns this flag and does not
        /// feed into MeasureMenuState here.
        /// </summary>
        private bool bEnabled = false;                                    //该菜单在初始状态是否可用,默认不可用
        /// <summary>
        /// Defaults to null, and the Right getter returns it unchanged, so callers must handle a
        /// menu with no Right object.
        /// </summary>
        private Right right = null;                                      //该菜单的权限为None则根据初值计算
        private uint nKey;                                //菜单的关键字
        private string menuObjectName;
        /// <summary>
        /// Starts as an empty list, but the setter can replace it with null or with a list shared
        /// by other code.
        /// </summary>
        private List<object> selObjectList = new List<object>();       //表示当前选择的对象集合
        /// <summary>
        /// Rectangle is a value type, so TVRect, LVRect and PVRect return copies; changing a field
        /// such as X on the returned value does not alter the stored rectangle, so a whole
        /// rectangle must be assigned.
        /// </summary>
        private System.Drawing.Rectangle mTVRect;                   //菜单对应的树图Rect
        private System.Drawing.Rectangle mLVRect;                   //菜单对应的ListView的Rect
        private System.Drawing.Rectangle mPVRect;                   //菜单对应的属性窗体的Rect

        #endregion

        #region 构造函数
        /// <summary>
        /// 类ExMenu的构造函数
        /// </summary>
        public ExMenu()
        {
        }
        #endregion

        #region 公有方法

        /// <summary>
        /// 计算菜单的状态
        /// </summary>
        public virtual enMenuState MeasureMenuState()
        {
            // The base class always reports Enabled; subclasses override this to use the selection
            // or rights.
            return enMenuState.Enabled;
        }
        /// <summary>
        /// 计算菜单初始时的状态
        /// </summary>
        public virtual enMenuState MeasureMenuInitState()
        {
            // The base initial state is Hide, so a subclass that overrides nothing starts hidden
            // even though MeasureMenuState would report Enabled.
            return enMenuState.Hide;
        }
        /// <summary>
        /// Null until SelDBSource is set; nothing in this class reads it.
        /// </summary>
        private DBSource dbSource;
        public DBSource SelDBSource { get => dbSource; set => dbSource = value; }
        /// <summary>
        /// 当菜单本身有为子菜单的下拉列表时计算本菜单显示的文本
        /// </summary>
        public virtual string MeasureMenuText()
        {
            // Returns "默认菜单" unless MenuName has been assigned, since that is the field's initial
            // value.
            return menuName;
        }
        #endregion

        /// <summary>
        /// 菜单对应的响应事件
        /// </summary>
        public virtual void OnExMenuCmd(out MenuCmdResult result)
        {
            // An out parameter must be assigned before returning, so the base gives a fresh
            // MenuCmdResult with whatever defaults its constructor sets.
            result = new MenuCmdResult();
        }

        /// <summary>
        /// 委托类
        /// </summary>
        /// <param name="param">对应参数</param>
        /// <param name="result">返回的结果</param>
        public delegate void CallBak_MainAPP(CallBackParam param, out CallBackResult result);

        /// <summary>
        /// 将菜单右键消息返回给主程序
        /// </summary>
        public static CallBak_MainAPP callTheApp = null;

        #region 公共属性
        public string MenuObjectName
        {
            get
            {
                return menuObjectName;
            }
            set
            {
                menuObjectName = value;
            }
        }
        public List<object> SelObjectList
        {
            get
            {
                return selObjectList;
            }
            set
            {
                selObjectList = value;
            }
        }
        /// <summary>
        /// 菜单对应的树图Rect
        /// </summary>
        public System.Drawing.Rectangle TVRect
        {
            get
            {
                return mTVRect;
            }
            set
            {
                mTVRect = value;
            }
        }
        /// <summary>
        /// 菜单对应的列表Rect
        /// </summary>
        public System.Drawing.Rectangle LVRect
        {
            get
            {
                return mLVRect;
            }
            set
            {
                mLVRect = value;
            }
        }
        /// <summary>
        /// 菜单对应的属性窗体Rect
        /// </summary>
        public System.Drawing.Rectangle PVRect
        {
            get
            {
                return mPVRect;
            }
            set
            {
                mPVRect = value;
            }
        }

        //获取或设置菜单对应的图片
        public System.Drawing.Bitmap MenuToolBarBitmap
        {
            get
            {
                return menuToolbarBitmap;
            }
            set
            {
                menuToolbarBitmap = value;
            }
        }
        //获取或设置菜单提示信息
        public string MenuToolTipText
        {
            get
            {
                return menuToolTipText;
            }
            set
            {
                menuToolTipText = value;
            }
        }
        //获取或设置菜单文本
        public string MenuName
        {
            get
            {
                return menuName;
            }
            set
            {
                menuName = value;
            }
        }
        //获取或设置菜单编号
        public int MenuID
        {
            get
            {
                return menuID;
            }
            set
            {
                menuID = value;
            }
        }

        //获取或设置选定的项目
        public List<Project> SelProjectList
        {
            get
            {
                // Both branches return the same field, so a null list comes back as null.
                if (selProjectList == null) return null;
                else 
                    return selProjectList;
            }
            set
            {
                selProjectList=value;
            }
        }
        //获取或设置选定的文档
        public List<Doc> SelDocList
        {
            get
            {
                if (selDocList == null) return null;
                else
                    return selDocList;
            }
            set
            {
                selDocList=value;
            }
        }
        //获取或设置菜单类型
        public enMenuType MenuType
        {
            get
            {
                return menuType;
            }
            set
            {
                menuType=value;
            }
        }

        //获取或设置分隔符位置
        public int SeparatorPos
        {
            get
            {
                return iSeparatorPos;
            }
            set
            {
                iSeparatorPos=value;
            }
        }

        //获取或设置子菜单列表
        public List<ExMenu> SubMenuList
        {
            get
            {
                // Both branches return the field unchanged, so this yields null before any list is
                // assigned.
                if (subMenuList != null) return subMenuList ;
                else return null;
            }
            set
            {
                // The list is stored by reference, so children added to it later with Add get no
                // ParentMenu; only the children present when the list is assigned are linked.
                subMenuList=value;
                if (subMenuList != null && subMenuList.Count > 0)
                {
                    foreach (ExMenu subMenu in subMenuList)
                    {
                        // A null entry in the list throws NullReferenceException here, after
                        // subMenuList has already been replaced.
                        subMenu.ParentMenu = this;
                    }
                }
            }
        }

        //获取或设置父菜单
        public ExMenu ParentMenu
        {
            get
            {
                return parentMenu;
            }
            set
            {
                // Sets only the back link; the parent's SubMenuList is not updated, so both sides
                // must be kept in step by the caller.
                parentMenu=value;
            }
        }

        //获取或设置菜单位置
        public enMenuPosition MenuPosition
        {
            get
            {
                return menuPosition;
            }
            set
            {
                menuPosition=value;
            }
        }
        //获取或设置在树图菜单位置
        public enTVMenuPosition TVMenuPositon
        {
            get
            {
                return tvMenuPosition;
            }
            set
            {
                tvMenuPosition=value;
            }
        }
        //获取或设置该菜单在初始状态下是否可用
        public bool Enabled
        {
            get
            {
                return bEnabled;
            }
            set
            {
                bEnabled=value;
            }
        }
        //获取或设置该菜单的权限,若为None则根据bEnabled进行计算，若为其他权限值则根据该权限值进行计算
        public Right Right
        {
            get
            {
                // Both branches return the same field; a null Right is passed through as null.
                if (right == null) return null;
                else
                    return right;
            }
            set
            {
                right=value;
            }
        }

        //获取或设置菜单的关键字
        public uint NKey
        {
            get
            {
                return nKey;
            }
            set
            {
                nKey=value;
            }
        }

        /// <summary>
        /// dbName and dbAppServerName are null until set and are only stored and returned here.
        /// </summary>
        private string dbName;
        private string dbAppServerName;
        public string DBName { get => dbName; set => dbName = value; }
        public string DBAppServerName { get => dbAppServerName; set => dbAppServerName = value; }
        #endregion

    }
}
