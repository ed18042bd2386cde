/*
 * Keeps one int index per icon kind, each starting at 0, and hands them out through get_ methods
 * that call LoadImages before reading the field. A getter returns 0 whenever LoadImages returns 0,
 * so on that path callers get the same value as an index left at its default. The three native
 * image-list pointers start null and the system-icons flag starts at 0, and SetSystemIconsLoaded
 * writes that flag. m_imageTable is created empty in the constructor, and both icon directory
 * strings hold the same relative folder name.
 */
using System.Collections;
using System.Windows.Forms;

namespace CDMS_Explorer
{
    /// <summary>
    /// Manages Icons for the Treeview.
    /// </summary>
    partial class ImageManager
    {
        /// <summary>
        /// Every index field below starts at 0 and is public. Reading one directly skips the
        /// LoadImages call that its get_ method makes first, and it gives 0 unless something has
        /// stored another value, so the get_ methods are the path that runs LoadImages before the
        /// read.
        /// </summary>
        public int iDefaultImg = 0;
        public int iRootImg = 0;
        public int iDocumentImg_fold = 0;//文档结构树下的项目文件夹
        public int iDocumentImg_unfold = 0;
        public int iLogicImg_fold = 0;//逻辑文档树下的项目文件夹
        public int iLogicImg_unfold = 0;
        public int iWorkSpace_fold = 0;
        public int iWorkSpace_unfold = 0;
        public int iSearchRoot_fold = 0;//检索树下的根结点—文件夹
        public int iSearchRoot_unfold = 0;
        public int iSearchRoot_gfold = 0;//已审批的文档X
        public int iSearchRoot_gunfold = 0;
        public int iSearchRoot_pfold = 0;//正在审批的文档X
        public int iSearchRoot_punfold = 0;
        public int iSearchProject_fold = 0;//检索到的结果：项目文件夹
        public int iSearchProject_unfold = 0;
        public int iDBSourceImg_in = 0;//数据库连接图标
        public int iDBSourceImg_out = 0;
        public int iProjectImg_fold = 0;//项目文件夹
        public int iProjectImg_unfold = 0;
        public int iProjectImg_fold_ReadOnly = 0;
        public int iProjectImg_Unfold_ReadOnly = 0;
        public int iProjectImg_fold_Can_Write = 0;
        public int iProjectImg_Unfold_Can_Write = 0;
        /// <summary>
        /// There are twenty-six letter slots, iVersion_A through iVersion_Z, followed by
        /// iVersion_Custom. Each has a getter of its own, and no member here takes a letter and
        /// returns the matching field.
        /// </summary>
        public int iVersion_A = 0;
        public int iVersion_B = 0;
        public int iVersion_C = 0;
        public int iVersion_D = 0;
        public int iVersion_E = 0;
        public int iVersion_F = 0;
        public int iVersion_G = 0;
        public int iVersion_H = 0;
        public int iVersion_I = 0;
        public int iVersion_J = 0;
        public int iVersion_K = 0;
        public int iVersion_L = 0;
        public int iVersion_M = 0;
        public int iVersion_N = 0;
        public int iVersion_O = 0;
        public int iVersion_P = 0;
        public int iVersion_Q = 0;
        public int iVersion_R = 0;
        public int iVersion_S = 0;
        public int iVersion_T = 0;
        public int iVersion_U = 0;
        public int iVersion_V = 0;
        public int iVersion_W = 0;
        public int iVersion_X = 0;
        public int iVersion_Y = 0;
        public int iVersion_Z = 0;
        public int iVersion_Custom = 0;
        public int iProjectImg_shortcut_fold = 0;
        public int iProjectImg_shortcut_unfold = 0;
        public int iProjectImg_export = 0;//项目文件导出功能图标
        public int iDocImg = 0;
        public int iDocImg_shortcut = 0;
        public int iMsgImg = 0;
        public int iMsgImg_unread = 0;//未读消息
        public int iMsgImg_read = 0;//已读消息
        public int iMsgImg_sent = 0;//已发送消息
        public int iMsgImg_draft = 0;//草稿消息
        public int iTaskImg = 0;
        public int iTaskImg_draft = 0;//草稿任务
        public int iTaskImg_run = 0;//执行中任务
        public int iTaskImg_finish = 0;//已完成任务
        public int iTaskImg_stop = 0;//终止任务
        public int iTaskReportImg = 0;//审批报告
        public int iUserImg = 0;
        public int iGroupImg = 0;
        public int iPlugImg = 0;//插件图标
        public int iReduceImg = 0;//最小化
        public int iAttachFileMaskImg = 0;//附件管理图标:文件夹遮罩
        public int iXrefFileMaskImg = 0;//附件管理图标:图形文件遮罩
        public int iXrefFileMaskImgLast = 0;//附件管理图标:图形文件遮罩最后一次启动
        public int iRefDocImg = 0;//附件管理图标_引用文档
        public int iAttachFileImg = 0;
        public int iVersionDocImg = 0;//版本文档

        /// <summary>
        /// Declared apart from the others but handled the same way, with get_iSumItemImg as its
        /// getter.
        /// </summary>
        public int iSumItemImg = 0;

        /// <summary>
        /// Created empty by the constructor; it is public, so any code holding the manager can
        /// read, fill or replace it.
        /// </summary>
        public Hashtable m_imageTable;

        /// <summary>
        /// Raw CImageList pointers, which need an unsafe context to be declared; the constructor
        /// sets all three to null, and nothing shown here dereferences them.
        /// </summary>
        unsafe private CImageList* m_pSmallImageList;
        unsafe private CImageList* m_pLargeImageList;
        unsafe private CImageList* m_pStateImageList;

        /// <summary>
        /// An int used as an on/off flag; the constructor sets it to 0 and SetSystemIconsLoaded
        /// overwrites it.
        /// </summary>
        int m_bLoadSystemIcons;
 
        /// <summary>
        /// Puts the object in its starting state: null pointers, flag 0 and an empty m_imageTable.
        /// The index fields already hold 0, because field initializers run before this body.
        /// </summary>
        unsafe public ImageManager()
        {
            m_pSmallImageList   = null;
            m_pLargeImageList   = null;
            m_pStateImageList   = null;
            m_bLoadSystemIcons  = 0;
 
            m_imageTable        = new Hashtable();
        }

        //
        // 加载图片，每次打开程序时加载，只加载一次
        //
        unsafe public int get_iDefaultImg()
        {
            // LoadImages is called on every getter call, not just the first, and a result of 0
            // returns 0 before the field is read. Example: with iDefaultImg holding 5, a
            // LoadImages result of 0 gives 0 and any other result gives 5. Because 0 is also every
            // field's default, a caller cannot tell those two cases apart from the value alone.
            if (LoadImages() == 0) return 0;
            return iDefaultImg;
        }
 
        /// <summary>
        /// Same guard-then-read shape as get_iDefaultImg; every later get_ method repeats it and
        /// differs only in which field it returns.
        /// </summary>
        unsafe public int get_iRootImg()
        {
            if (LoadImages() == 0) return 0;
            return iRootImg;
        }
        /// <summary>
        /// The fold and unfold values are separate fields read by separate getters. Fetching both
        /// runs LoadImages twice, and a 0 from either call gives 0 for that value alone.
        /// </summary>
        unsafe public int get_iDocumentImg_fold()
        {
            if (LoadImages() == 0) return 0;
            return iDocumentImg_fold;
        }
        unsafe public int get_iDocumentImg_unfold()
        {
            if (LoadImages() == 0) return 0;
            return iDocumentImg_unfold;
        }
        unsafe public int get_iLogicImg_fold()
        {
            if (LoadImages() == 0) return 0;
            return iLogicImg_fold;
        }
        unsafe public int get_iLogicImg_unfold()
        {
            if (LoadImages() == 0) return 0;
            return iLogicImg_unfold;
        }
        unsafe public int get_iWorkSpace_fold()
        {
            if (LoadImages() == 0) return 0;
            return iWorkSpace_fold;
        }
        unsafe public int get_iWorkSpace_unfold()
        {
            if (LoadImages() == 0) return 0;
            return iWorkSpace_unfold;
        }
        unsafe public int get_iSearchRoot_fold()
        {
            if (LoadImages() == 0) return 0;
            return iSearchRoot_fold;
        }
        unsafe public int get_iSearchRoot_unfold()
        {
            if (LoadImages() == 0) return 0;
            return iSearchRoot_unfold;
        }
        unsafe public int get_iSearchRoot_gfold()
        {
            if (LoadImages() == 0) return 0;
            return iSearchRoot_gfold;
        }
        unsafe public int get_iSearchRoot_gunfold()
        {
            if (LoadImages() == 0) return 0;
            return iSearchRoot_gunfold;
        }
        unsafe public int get_iSearchRoot_pfold()
        {
            if (LoadImages() == 0) return 0;
            return iSearchRoot_pfold;
        }
        unsafe public int get_iSearchRoot_punfold()
        {
            if (LoadImages() == 0) return 0;
            return iSearchRoot_punfold;
        }
        /// <summary>
        /// The in and out icons are two independent fields, and neither getter reads the other.
        /// </summary>
        unsafe public int get_iDBSourceImg_in()
        {
            if (LoadImages() == 0) return 0;
            return iDBSourceImg_in;
        }
        unsafe public int get_iDBSourceImg_out()
        {
            if (LoadImages() == 0) return 0;
            return iDBSourceImg_out;
        }
        unsafe public int get_iProjectImg_fold()
        {
            if (LoadImages() == 0) return 0;
            return iProjectImg_fold;
        }
        unsafe public int get_iProjectImg_unfold()
        {
            if (LoadImages() == 0) return 0;
            return iProjectImg_unfold;
        }
        /// <summary>
        /// The ReadOnly and Can_Write getters keep the fields' mixed casing, fold with a small f
        /// and Unfold with a capital U, so callers must spell each name exactly.
        /// </summary>
        unsafe public int get_iProjectImg_fold_ReadOnly()
        {
            if (LoadImages() == 0) return 0;
            return iProjectImg_fold_ReadOnly;
        }
        unsafe public int get_iProjectImg_Unfold_ReadOnly()
        {
            if (LoadImages() == 0) return 0;
            return iProjectImg_Unfold_ReadOnly;
        }
        unsafe public int get_iProjectImg_fold_Can_Write()
        {
            if (LoadImages() == 0) return 0;
            return iProjectImg_fold_Can_Write;
        }
        unsafe public int get_iProjectImg_Unfold_Can_Write()
        {
            if (LoadImages() == 0) return 0;
            return iProjectImg_Unfold_Can_Write;
        }
        /// <summary>
        /// First of the twenty-six letter getters, A to Z, each a copy of the same guard and read
        /// that differs only in its field.
        /// </summary>
        unsafe public int get_iVersion_A()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_A;
        }
        unsafe public int get_iVersion_B()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_B;
        }
        unsafe public int get_iVersion_C()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_C;
        }
        unsafe public int get_iVersion_D()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_D;
        }
        unsafe public int get_iVersion_E()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_E;
        }
        unsafe public int get_iVersion_F()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_F;
        }
        unsafe public int get_iVersion_G()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_G;
        }
        unsafe public int get_iVersion_H()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_H;
        }
        unsafe public int get_iVersion_I()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_I;
        }
        unsafe public int get_iVersion_J()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_J;
        }
        unsafe public int get_iVersion_K()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_K;
        }
        unsafe public int get_iVersion_L()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_L;
        }
        unsafe public int get_iVersion_M()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_M;
        }
        unsafe public int get_iVersion_N()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_N;
        }
        unsafe public int get_iVersion_O()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_O;
        }
        unsafe public int get_iVersion_P()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_P;
        }
        unsafe public int get_iVersion_Q()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_Q;
        }
        unsafe public int get_iVersion_R()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_R;
        }
        unsafe public int get_iVersion_S()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_S;
        }
        unsafe public int get_iVersion_T()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_T;
        }
        unsafe public int get_iVersion_U()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_U;
        }
        unsafe public int get_iVersion_V()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_V;
        }
        unsafe public int get_iVersion_W()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_W;
        }
        unsafe public int get_iVersion_X()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_X;
        }
        unsafe public int get_iVersion_Y()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_Y;
        }
        unsafe public int get_iVersion_Z()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_Z;
        }        
        /// <summary>
        /// The Custom slot follows the letter getters and uses the same guard.
        /// </summary>
        unsafe public int get_iVersion_Custom()
        {
            if (LoadImages() == 0) return 0;
            return iVersion_Custom;
        }
        /// <summary>
        /// The shortcut pair works like the plain project pair, with two fields and two separate
        /// LoadImages calls.
        /// </summary>
        unsafe public int get_iProjectImg_shortcut_fold()
        {
            if (LoadImages() == 0) return 0;
            return iProjectImg_shortcut_fold;
        }
        unsafe public int get_iProjectImg_shortcut_unfold()
        {
            if (LoadImages() == 0) return 0;
            return iProjectImg_shortcut_unfold;
        }
        unsafe public int get_iProjectImg_export()
        {
            if (LoadImages() == 0) return 0;
            return iProjectImg_export;
        }
        unsafe public int get_iDocImg()
        {
            if (LoadImages() == 0) return 0;
            return iDocImg;
        }
        unsafe public int get_iDocImg_shortcut()
        {
            if (LoadImages() == 0) return 0;
            return iDocImg_shortcut;
        }
        /// <summary>
        /// The message getters return five independent fields: the general iMsgImg plus one per
        /// message state noted on the fields.
        /// </summary>
        unsafe public int get_iMsgImg()
        {
            if (LoadImages() == 0) return 0;
            return iMsgImg;
        }
        unsafe public int get_iMsgImg_unread()
        {
            if (LoadImages() == 0) return 0;
            return iMsgImg_unread;
        }
        unsafe public int get_iMsgImg_read()
        {
            if (LoadImages() == 0) return 0;
            return iMsgImg_read;
        }
        unsafe public int get_iMsgImg_sent()
        {
            if (LoadImages() == 0) return 0;
            return iMsgImg_sent;
        }
        unsafe public int get_iMsgImg_draft()
        {
            if (LoadImages() == 0) return 0;
            return iMsgImg_draft;
        }
        /// <summary>
        /// The task getters follow the same layout as the message ones: one general index and one
        /// per task state, each read on its own.
        /// </summary>
        unsafe public int get_iTaskImg()
        {
            if (LoadImages() == 0) return 0;
            return iTaskImg;
        }
        unsafe public int get_iTaskImg_draft()
        {
            if (LoadImages() == 0) return 0;
            return iTaskImg_draft;
        }
        unsafe public int get_iTaskImg_run()
        {
            if (LoadImages() == 0) return 0;
            return iTaskImg_run;
        }
        unsafe public int get_iTaskImg_finish()
        {
            if (LoadImages() == 0) return 0;
            return iTaskImg_finish;
        }
        unsafe public int get_iTaskImg_stop()
        {
            if (LoadImages() == 0) return 0;
            return iTaskImg_stop;
        }
        unsafe public int get_iTaskReportImg()
        {
            if (LoadImages() == 0) return 0;
            return iTaskReportImg;
        }
        unsafe public int get_iUserImg()
        {
            if (LoadImages() == 0) return 0;
            return iUserImg;
        }
        unsafe public int get_iGroupImg()
        {
            if (LoadImages() == 0) return 0;
            return iGroupImg;
        }
        unsafe public int get_iPlugImg()
        {
            if (LoadImages() == 0) return 0;
            return iPlugImg;
        }
        unsafe public int get_iReduceImg()
        {
            if (LoadImages() == 0) return 0;
            return iReduceImg;
        }
        /// <summary>
        /// The mask getters return plain indices like the rest; nothing here combines them with
        /// another image.
        /// </summary>
        unsafe public int get_iAttachFileMaskImg()
        {
            if (LoadImages() == 0) return 0;
            return iAttachFileMaskImg;
        }
        unsafe public int get_iXrefFileMaskImg()
        {
            if (LoadImages() == 0) return 0;
            return iXrefFileMaskImg;
        }
        unsafe public int get_iXrefFileMaskImgLast()
        {
            if (LoadImages() == 0) return 0;
            return iXrefFileMaskImgLast;
        }
        unsafe public int get_iRefDocImg()
        {
            if (LoadImages() == 0) return 0;
            return iRefDocImg;
        }
        unsafe public int get_iAttachFileImg()
        {
            if (LoadImages() == 0) return 0;
            return iAttachFileImg;
        }
        unsafe public int get_iVersionDocImg()
        {
            if (LoadImages() == 0) return 0;
            return iVersionDocImg;
        }
                       
        /// <summary>
        /// These search-project getters come after the attachment ones but read fields declared
        /// next to the search-root group.
        /// </summary>
        unsafe public int get_iSearchProject_fold()
        {
            if (LoadImages() == 0) return 0;
            return iSearchProject_fold;
        }
        unsafe public int get_iSearchProject_unfold()
        {
            if (LoadImages() == 0) return 0;
            return iSearchProject_unfold;
        }

        /// <summary>
        /// Same guard as the others, for the separately declared iSumItemImg.
        /// </summary>
        unsafe public int get_iSumItemImg()
        {
            if (LoadImages() == 0) return 0;
            return iSumItemImg;
        }

        /// <summary>
        /// Stores bLoad unchanged and always returns 1, so the return value does not depend on the
        /// input.
        /// </summary>
        unsafe public int SetSystemIconsLoaded(int bLoad)
        {
            m_bLoadSystemIcons = bLoad;
            return 1;
        }

        /// <summary>
        /// Both constants are the relative folder name Icons with a trailing backslash, so a file
        /// name can be appended directly. A relative path resolves against the process's current
        /// directory, not the executable's folder.
        /// </summary>
        static string gLocalIconsDirectory = "Icons\\";
        static string gRemoteIconsDirectory = "Icons\\";
    }

}
