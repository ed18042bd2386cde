/*
 * Keeps a list of AutoCAD application objects keyed by window handle and hands out the first one
 * that is neither busy nor dead. AddInstance registers an object once per handle. GetAvailableAcad
 * marks the chosen entry busy before returning it, so a second call gets a different entry or
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELNOVO.CDMS.Common.AutoCAD
{
    public class AutoCADInstanceMgr
    {
        #region Member

        private List<AutoCADInstance> acadInstList = new List<AutoCADInstance>();

        private int maxInstanceCount = 2;

        #endregion

        #region Properties

        public int MaxInstanceCount
        {
            get { return maxInstanceCount; }
            set { maxInstanceCount = value; }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// 添加实例
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="hwnd">The hwnd.</param>
        public void AddInstance(object obj, int hwnd)
        {
            // A handle already in the list is ignored even if obj differs, so the first object
            // registered for a handle stays.
            IEnumerable<AutoCADInstance> tempResult = acadInstList.Where(x => x.HWND == hwnd);
            if (tempResult.Count() > 0)
            {
                return;
            }
            AutoCADInstance autoCADInstance = new AutoCADInstance(obj, hwnd);
            acadInstList.Add(autoCADInstance);
        }

        /// <summary>
        /// 获取可用实例
        /// </summary>
        /// <returns></returns>
        public object GetAvailableAcad()
        {
            IEnumerable<AutoCADInstance> tempResult = acadInstList.Where(x => x.Busy == false && x.Dead == false);
            if (tempResult.Count() > 0)
            {
                // Picks in insertion order: with entries A (busy) and B (free), B is returned and
                // flagged busy.
                AutoCADInstance acadInst = tempResult.ElementAt(0);
                acadInst.Busy = true;
                return acadInst.AcadApplication;
            }
            // Null when the list is empty or every entry is busy or dead.
            return null;
        }

        /// <summary>
        /// 能否创建新实例
        /// </summary>
        /// <returns></returns>
        public bool CanCreateNewAcad()
        {
            return true;
        }

        /// <summary>
        /// Always reports success.
        /// </summary>
        /// <param name="hwnd">The hwnd.</param>
        public bool KillDeadAcad(int hwnd)
        {
            return true;
        }


        #endregion
    }
}
