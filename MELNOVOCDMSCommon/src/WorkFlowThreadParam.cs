/*
 * Holds a workflow, one of its state branches and a check result together as one parameter object;
 * both references start null, and IsPass starts true, so it reads as passed unless set false.
 */
using System.Windows.Forms;

using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
	public class WorkFlowThreadParam
	{
		//工作流
		public MELNOVO.CDMS.Server.WorkFlow WorkFlow
		{
			set
			{
				workFlow = value;
			}
			get
			{
				return(workFlow);
			}
		}

		//工作活动
		public MELNOVO.CDMS.Server.WorkStateBranch WorkStateBranch
		{
			set
			{
				workStateBranch = value;
			}
			get
			{
				return(workStateBranch);
			}
		}

		//检查的结果，用于pre质检的检查标志
		public bool IsPass
		{
			set
			{
				bPass = value;
			}
			get
			{
				return(bPass);
			}
		}

		private MELNOVO.CDMS.Server.WorkFlow			workFlow		= null;
		private MELNOVO.CDMS.Server.WorkStateBranch	workStateBranch	= null;
		private bool								bPass			= true;
	}
}
