using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    public partial class fmSelUserOrGroup
    {
        /// <summary>
        /// Users only (groups cannot be picked), nothing preselected: WorkFlowContentCtrl's add-user button.
        /// </summary>
        public fmSelUserOrGroup(DBSource source, enCallerName caller, bool bSupMultiSel)
            : this(source, caller, bSupMultiSel, false, null)
        {
        }
    }
}
