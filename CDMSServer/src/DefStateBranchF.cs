//----------------------------------------------------------------------
//     文件名: DefStateBranchF.cs
//     类 名称：DefStateBranch
//     描   述： 工作状态的映射文件（partial）
//     创建日期：2013/1/23 11:26:43
//     修改记录：
//               1. 2013/1/23 11:26:43 创建
//----------------------------------------------------------------------
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Common;
using System.Linq.Expressions;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.WcfService;
using MELNOVO.CDMS.DBOperation;
using LanguageResource = CDMSServer.Properties.Resources;

#pragma warning disable 1591

namespace MELNOVO.CDMS.Server
{
    public partial class DefStateBranch : DefActive
    {
        #region 序列化

        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes each scalar column under its property name. The deserializing constructor
            // below reads the same names, so a key renamed here must be renamed there too.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            info.AddValue("O_No", this.O_No);
            info.AddValue("O_Code", this.O_Code);
            info.AddValue("O_Description", this.O_Description);
            info.AddValue("O_Condition", this.O_Condition);
            info.AddValue("O_NextDefWorkStateNo", this.O_NextDefWorkStateNo);
            info.AddValue("O_NextIsNewState", this.O_NextIsNewState);
            info.AddValue("O_Users1", this.O_Users1);
            info.AddValue("O_Users2", this.O_Users2);
            info.AddValue("O_X1", this.O_X1);
            info.AddValue("O_Y1", this.O_Y1);
            info.AddValue("O_X2", this.O_X2);
            info.AddValue("O_Y2", this.O_Y2);
            info.AddValue("O_X3", this.O_X3);
            info.AddValue("O_Y3", this.O_Y3);
            info.AddValue("O_X4", this.O_X4);
            info.AddValue("O_Y4", this.O_Y4);
            info.AddValue("O_X5", this.O_X5);
            info.AddValue("O_Y5", this.O_Y5);
        }

        /// <summary>
        /// Rebuilds the object from the names that GetObjectData writes. It assigns through the
        /// properties, so each changed value raises the change events and sets StatusModify, and
        /// O_Code comes back upper-cased. Every string entry must be present, or GetString throws
        /// and construction fails.
        /// </summary>
        public DefStateBranch(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            this.O_No=CDMS.InfoGetInt(info, "O_No");
            this.O_Code=info.GetString("O_Code");
            this.O_Description=info.GetString("O_Description");
            this.O_Condition=info.GetString("O_Condition");
            this.O_NextDefWorkStateNo=CDMS.InfoGetInt(info, "O_NextDefWorkStateNo");
            this.O_NextIsNewState=info.GetBoolean("O_NextIsNewState");
            this.O_Users1=info.GetString("O_Users1");
            this.O_Users2=info.GetString("O_Users2");
            // The ten coordinate reads share one try block. The first entry that is missing or
            // cannot be read as Int32 stops the rest: coordinates already read keep their values,
            // the others stay null, and the exception is dropped so the object still deserializes.
            // For example, if O_X3 fails, X1, Y1, X2 and Y2 are set and X3 through Y5 stay null.
            try
            {
                this.O_X1=info.GetInt32("O_X1");
                this.O_Y1=info.GetInt32("O_Y1");
                this.O_X2=info.GetInt32("O_X2");
                this.O_Y2=info.GetInt32("O_Y2");
                this.O_X3=info.GetInt32("O_X3");
                this.O_Y3=info.GetInt32("O_Y3");
                this.O_X4=info.GetInt32("O_X4");
                this.O_Y4=info.GetInt32("O_Y4");
                this.O_X5=info.GetInt32("O_X5");
                this.O_Y5=info.GetInt32("O_Y5");
            }
            catch {}
        }

        #endregion // 序列化

    }
}
#pragma warning restore 1591
