//----------------------------------------------------------------------
//     文件名: DefStateBranchDB.cs
//     类 名称：DefStateBranch
//     描   述： 工作状态的DB操作（partial）
//     创建日期：2013/1/23 11:26:43
//     修改记录：
//               1. 2013/1/23 11:26:43 创建
//----------------------------------------------------------------------
using System;
using System.Collections.Generic;
using System.Reflection;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.WcfService;
using LanguageResource = CDMSServer.Properties.Resources;

namespace MELNOVO.CDMS.Server
{
    public partial class DefStateBranch : DefActive
    {
        #region 实现基类的抽象方法

        #region Write

        /// <summary>
        /// 新建写数据库
        /// </summary>
        /// <returns></returns>
        public override bool Write()
        {
            // Write and Delete both take muxConsole before touching the shared data context and
            // release it in finally, so an exception or an early return still lets the next caller
            // in.
            dBSource.muxConsole.WaitOne();
            try
            {
                // When dBSource is not writing to the database, the method returns false with
                // nothing queued or submitted, and the lock is still released by finally.
                if (!dBSource.IsWriteToDataBase) { return false; }
                // A branch flagged WriteDataBase is inserted, submitted and audited. Otherwise a
                // ModifyDataBase branch goes to Modify, which runs under the lock already held
                // here.
                if (this.WriteDataBase)
                {
                    dBSource.DContext.DefStateBranch.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    dBSource.NewAudit(enActionType.DefStateBranchCreate, dBSource.LoginUser.O_userno);

                }
                else if (this.ModifyDataBase)
                {
                    if (!this.Modify()) { return false; }
                }
                // Reached on both paths and also when neither flag is set, so StatusWriteToDB
                // becomes true even when nothing was written.
                this.StatusWriteToDB = true;
                return true;
            }
            catch (Exception e)
            {
                // Queues a DeleteOnSubmit for this object on the shared context, when the insert was
                // not yet submitted, before logging the
                // error. The caller sees false rather than an exception.
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.DefStateBranch.DeleteOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  " + "Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, LanguageResource.RsInsertSQLErr, e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        #endregion


        #region Delete

        /// <summary>
        /// 删除写数据库
        /// </summary>
        /// <returns></returns>
        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.DefStateBranch.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                // The audit text records the branch as rendered by the ToString property, together
                // with the name of the computer doing the delete.
                dBSource.NewAudit(enActionType.DefStateBranchDelete, dBSource.LoginUser.O_userno, " 分支:" + this.ToString + 
                    " 操作计算机:" + dBSource.ComputerName) ;

                this.StatusDeleteToDB = true;

                // After a successful delete, the branch is also taken out of its owning state's
                // in-memory DefStateBranchList, but only when the state, its list and this entry
                // are all present.
                if (this.defWorkState != null && this.defWorkState.DefStateBranchList != null && this.defWorkState.DefStateBranchList.Contains(this))
                {
                    this.defWorkState.DefStateBranchList.Remove(this);
                }
                
                return true;
            }
            catch (Exception e)
            {
                // Queues an InsertOnSubmit for this object while its delete is still pending, the
                // counterpart of the DeleteOnSubmit above, then logs the error and returns false.
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.DefStateBranch.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  " + "Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, LanguageResource.RsDeleteSQLErr, e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }

        }
        #endregion

        #region Modify

        /// <summary>
        /// 修改写数据库
        /// </summary>
        /// <returns></returns>
        public override bool Modify()
        {
            // Modify takes no lock of its own: Write and SaveData call it while holding
            // muxConsole.
            try
            {
                if (this.ModifyDataBase)
                {
                    // Submits all pending changes of the shared context with
                    // RefreshMode.KeepChanges, the LINQ to SQL mode that keeps changed in-memory
                    // values and takes the others from the database.
                    dBSource.DataBaseSubmit(System.Data.Linq.RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.DefStateBranchModify, dBSource.LoginUser.O_userno);
                    this.StatusModifyToDB = true;
                }
                
                // Also returns true when ModifyDataBase is false, in which case nothing was
                // submitted or audited.
                return true;

            }
            catch (Exception e)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  " + "Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, LanguageResource.RsUpDateSQLErr, e.Message);
                return false;
            }
        }
        #endregion


        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        public bool SaveData()
        {
            // A WriteDataBase branch goes through Write and anything else through Modify. A
            // failure from either returns false, and any exception is also turned into false.
            try
            {

                if (this.WriteDataBase)
                {
                    if (!this.Write())
                    {
                        return false;
                    }
                }
                else
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        if (!this.Modify()) { return false; }
                    }
                    finally
                    {
                        dBSource.muxConsole.ReleaseMutex();
                    }
                }

                return true;

            }
            catch { return false; }

        }


        #endregion

        #region 辅助方法

        /// <summary>
        /// 关键字
        /// </summary>
        public string KeyWord { get { return dBSource.DBSourceCode + "DSB" + this.O_No; } }

        /// <summary>
        /// 输出
        /// </summary>
        public string ToString
        {
            get
            {
                // This property hides object.ToString. It renders O_Code and O_Description through
                // dBSource.ToStrings, and this text is what the delete audit records.
                return dBSource.ToStrings(this.O_Code, this.O_Description);
            }
        }

        /// <summary>
        /// 增加活动时的内部编码
        /// </summary>
        /// <param name="ActiveType">活动类型</param>
        protected override string ActiveCode(String ActiveType)
        {
            // Joins the workflow code, the state code and this branch's code with underscores,
            // adding ActiveType and a trailing underscore only when ActiveType is non-empty. For
            // example, "WF", "S1" and "B2" with "ADD" give "WF_S1_B2_ADD_", and with "" give
            // "WF_S1_B2_". defWorkState, its defWorkFlow and ActiveType must not be null.
            return defWorkState.defWorkFlow.O_Code + "_" + defWorkState.O_Code + "_" + this.O_Code + "_" +
                (ActiveType.Length == 0 ? "" : ActiveType + "_");
        }

        /// <summary>
        /// Reads the backing field, so a null comes back as an empty string. Writes go through
        /// O_Users1, which raises the change events and sets StatusModify.
        /// </summary>
        public string DefualtAudit
        {
            get
            {
                if (this._O_Users1 == null) { return ""; }
                return this._O_Users1;
            }
            set
            {
                this.O_Users1 = value;
            }
        }

        #endregion
    }
}
