using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// Base of the definitions that carry actions (TempDefn, DefStateBranch). An action belongs to
    /// a definition when its O_Code starts with the definition's ActiveCode("").
    /// </summary>
    [Serializable]
    public abstract class DefActive : Table
    {
        private List<object> mActiveList;

        /// <summary>Code prefix of this definition's actions, with ActiveType and '_' added when not empty.</summary>
        protected virtual string ActiveCode(string activeType)
        {
            return activeType.Length == 0 ? "" : activeType + "_";
        }

        /// <summary>
        /// The DefLogicProject, DefOutFile, DefUserMessage, DefExcuteSQL, TaskTemp and DefPlugin
        /// records of this definition, loaded once; null when loading fails.
        /// </summary>
        public List<object> ActiveList
        {
            get
            {
                if (mActiveList == null)
                {
                    string code = ActiveCode("").ToUpper();
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        List<Table> list = new List<Table>();
                        list.AddRange(dBSource.DContext.DefLogicProject.Where(a => a.O_Code.StartsWith(code)));
                        list.AddRange(dBSource.DContext.DefOutFile.Where(a => a.O_Code.StartsWith(code)));
                        list.AddRange(dBSource.DContext.DefUserMessage.Where(a => a.O_Code.StartsWith(code)));
                        list.AddRange(dBSource.DContext.DefExcuteSQL.Where(a => a.O_Code.StartsWith(code)));
                        list.AddRange(dBSource.DContext.TaskTemp.Where(a => a.O_Code.StartsWith(code)));
                        list.AddRange(dBSource.DContext.DefPlugin.Where(a => a.O_Code.StartsWith(code)));
                        foreach (Table t in list)
                        {
                            t.dBSource = dBSource;
                        }
                        mActiveList = new List<object>(list);
                    }
                    catch (Exception e)
                    {
                        dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, dBSource.IsDebug ? e.ToString() : e.Message);
                    }
                    finally
                    {
                        dBSource.muxConsole.ReleaseMutex();
                    }
                }
                return mActiveList;
            }
        }

        /// <summary>First free plug-in code of this definition, e.g. "WF_S1_B2_PLUGIN_1".</summary>
        public string GetDefPluginCode()
        {
            return NewActiveCode("PLUGIN");
        }

        /// <summary>First free task template code of this definition, e.g. "WF_S1_B2_TASK_1".</summary>
        public string GetTaskTempCode()
        {
            return NewActiveCode("TASK");
        }

        private string NewActiveCode(string activeType)
        {
            string prefix = ActiveCode(activeType).ToUpper();
            List<object> list = ActiveList ?? new List<object>();
            int n = 1;
            while (list.Any(o => (o is DefPlugin p ? p.O_Code : o is TaskTemp t ? t.O_Code : null) == prefix + n))
            {
                n++;
            }
            return prefix + n;
        }
    }
}
