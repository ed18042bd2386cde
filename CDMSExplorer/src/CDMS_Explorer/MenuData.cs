/*
 * Static state shared across the process, a list of objects and a data source, plus tests that
 * classify the list. Each Is…Menu test returns true only when the list holds exactly one object
 * whose ToString text, lowercased, equals a string from Global. The Project, Doc, Message and Task
 * tests compare against the Global string as stored, while the Root_ task tests lowercase that
 * string too. Clear resets both fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELNOVO.CDMS.Server;

namespace CDMS_Explorer
{
    class MenuData
    {
        /// <summary>
        /// The tests below read only the count and the first item; callers fill the list, and Clear
        /// empties it.
        /// </summary>
        public static List<object> g_objList                = new List<object>();
        public static DBSource dbs                          = null;

        /// <summary>
        /// Always returns true. The Count check only skips Clear on an empty list, which ends in
        /// the same state either way.
        /// </summary>
        public static bool Clear()
        {
            if ( g_objList.Count > 0 )
                g_objList.Clear();

            dbs = null;
            return true;
        }

        /// <summary>
        /// An empty list gives false, and so does a list of two or more, even when its first item
        /// would match. The text is lowercased with the current culture and compared exactly, so it
        /// matches only if Global.typeProjectStr is itself lowercase: text ABC matches abc but not
        /// ABC. A null first item throws NullReferenceException at ToString.
        /// </summary>
        public static bool IsProjectMenu()
        {
            if      (g_objList.Count <= 0)                                  return false;
            else if (g_objList.Count == 1 && 
                     g_objList[0].ToString().ToLower() == Global.typeProjectStr) return true;
            else                                                            return false;
        }

        /// <summary>
        /// Same single-item rule as IsProjectMenu, checked against Global.typeDocStr as stored.
        /// </summary>
        public static bool IsDocMenu()
        {
            if (g_objList.Count <= 0)                                       return false;
            else if (g_objList.Count == 1 &&
                     g_objList[0].ToString().ToLower() == Global.typeDocStr) return true;
            else                                                            return false;
        }

        /// <summary>
        /// Same single-item rule, against Global.typeMsgUserStr as stored.
        /// </summary>
        public static bool IsMessageMenu()
        {
            if (g_objList.Count <= 0)                                       return false;
            else if (g_objList.Count == 1 &&
                     g_objList[0].ToString().ToLower() == Global.typeMsgUserStr) return true;
            else                                                            return false;
        }

        /// <summary>
        /// Same single-item rule, against Global.typeTaskStr as stored.
        /// </summary>
        public static bool IsTaskMenu()
        {
            if (g_objList.Count <= 0)                                       return false;
            else if (g_objList.Count == 1 &&
                     g_objList[0].ToString().ToLower() == Global.typeTaskStr) return true;
            else                                                            return false;

        }

        /// <summary>
        /// Lowercases both sides, so here the case of Global.tv_srTask_draft does not matter;
        /// exactly one item is still required.
        /// </summary>
        public static bool IsRoot_DraftTaskMenu()
        {
            if (g_objList.Count <= 0)                                       return false;
            else if (g_objList.Count == 1 &&
                     g_objList[0].ToString().ToLower() == Global.tv_srTask_draft.ToLower()) return true;
            else                                                            return false;
        }

        /// <summary>
        /// Same both-sides-lowercased test as IsRoot_DraftTaskMenu, against Global.tv_srTask_run.
        /// </summary>
        public static bool IsRoot_RunTaskMenu()
        {
            if (g_objList.Count <= 0)                                       return false;
            else if (g_objList.Count == 1 &&
                     g_objList[0].ToString().ToLower() == Global.tv_srTask_run.ToLower()) return true;
            else                                                            return false;
        }

        /// <summary>
        /// Same test, against Global.tv_srTask_stop.
        /// </summary>
        public static bool IsRoot_StopTaskMenu()
        {
            if (g_objList.Count <= 0)                                       return false;
            else if (g_objList.Count == 1 &&
                     g_objList[0].ToString().ToLower() == Global.tv_srTask_stop.ToLower()) return true;
            else                                                            return false;
        }

        /// <summary>
        /// Same test, against Global.tv_srTask_finish.
        /// </summary>
        public static bool IsRoot_FinishTaskMenu()
        {
            if (g_objList.Count <= 0)                                       return false;
            else if (g_objList.Count == 1 &&
                     g_objList[0].ToString().ToLower() == Global.tv_srTask_finish.ToLower()) return true;
            else                                                            return false;
        }

        /// <summary>
        /// Same test, against Global.tv_srTask_reffer.
        /// </summary>
        public static bool IsRoot_RefferTaskMenu()
        {
            if (g_objList.Count <= 0) return false;
            else if (g_objList.Count == 1 &&
                     g_objList[0].ToString().ToLower() == Global.tv_srTask_reffer.ToLower()) return true;
            else return false;
        }
 
    }
}
